using UnityEngine;

public class DeerMove : MonoBehaviour {
	/// <summary>
	/// Caps the frame rate at 60 when this object starts.
	/// </summary>
	void Start () {
		Application.targetFrameRate = 60;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
