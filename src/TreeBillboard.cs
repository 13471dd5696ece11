/*
 * Turns a billboard to face the main camera on the horizontal plane and shades its material by how
 * it faces the sun. It then sways its rotation over time, using random amplitudes and speeds that
 * differ for each instance.
 */
using UnityEngine;
using System.Collections;

public class TreeBillboard : MonoBehaviour
{
	private Vector3 origEulerTrans;
	private float xMove;
	private float zMove;
	private float xSpeed;
	private float zSpeed;
	
	
	IEnumerator Start()
	{
		// Waits one frame before using Camera.main and the Director's sun.
		yield return null;
		
		Vector3 camPos = Camera.main.transform.position;
		camPos.y = transform.position.y;
		transform.LookAt(camPos);
		Vector3 sunDir = Director.instance.GetSun().gameObject.transform.forward;
		Vector3 myDir = -transform.forward;
		// Lightness ranges from 0.6 to 1.0; facing exactly along the sun direction gives 1.0.
		float lightness = 0.8f + Vector3.Dot(myDir, sunDir) / 5;
		Color c = renderer.material.color;
		Color newCol = c * lightness;
		newCol.a = 1.0f;
		renderer.material.color = newCol;
		origEulerTrans = transform.localRotation.eulerAngles;
		xMove = Random.Range(5f,6f);
		zMove = Random.Range(5f,6f);
		xSpeed = Random.Range(0.1f,0.2f);
		zSpeed = Random.Range(0.1f,0.2f);
	}
	
	void Update()
	{
		transform.localRotation = Quaternion.Euler(
			origEulerTrans.x + (-xMove + Mathf.Sin(Time.time * xMove * xSpeed)),
			origEulerTrans.y + 180,
			origEulerTrans.z + (-zMove + Mathf.Sin(Time.time * zSpeed * zMove * 2f))
		);
	}
	
}
