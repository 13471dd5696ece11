/*
 * Component that only holds a public string array named scenes.
 */
using UnityEngine;

public class ReadSceneNames : MonoBehaviour {
	
	public string[] scenes;
}
