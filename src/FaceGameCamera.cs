using UnityEngine;

/// <summary>
/// Turns this object toward the game camera every frame.
/// </summary>
public class FaceGameCamera : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.LookAt(Director.instance.GetGameCamera().transform);
		// LookAt points the forward axis at the camera; the half turn makes the back face the
		// camera instead.
		transform.Rotate(0,180,0);
	}
}
