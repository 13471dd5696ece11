using UnityEngine;

public class WaterMover : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The main and bump textures scroll together in v, growing with time.
		renderer.material.mainTextureOffset = new Vector2(0,Time.time);
		renderer.material.SetTextureOffset("_BumpMap", new Vector2(0,Time.time)); 
	}
}
