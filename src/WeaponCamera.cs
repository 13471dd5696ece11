using UnityEngine;

public class WeaponCamera : MonoBehaviour {
	public GameObject weaponParent;
	public GameObject armsRoot;
	public GameObject slideParent;
	
	public Transform idlePos;
	public Transform readyPos;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
