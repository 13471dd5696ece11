using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Class for handling collider and physics behavior of a zombie
/// that's hanging by its neck (placed at an entrance)
/// </summary>
public class HangingZombie : MonoBehaviour {

	// The rope that is dropped
	public GameObject rope;
	
	// Where the neck is attached
	public Transform neck;
	
	// Where the rope is attached
	public Transform ropeInsertionPoint;
	
	// The actual zombie
	public Zombie zombie;
	
	// Use this for initialization
	void Awake () {
		// Puts the body straight below the rope attachment point and keeps its own height, so it
		// starts hanging plumb.
		transform.position = new Vector3(ropeInsertionPoint.position.x, transform.position.y, ropeInsertionPoint.position.z);
	}
	
	// Use this for initialization
	void Start () {				
	}
	
	// Update is called once per frame
	void Update () {
		rope.transform.position = neck.position;		
		// Keeps the rope's X tilt, follows the body's local yaw turned by 180 degrees, and holds Z
		// roll at zero.
		rope.transform.rotation = Quaternion.Euler(rope.transform.rotation.eulerAngles.x, transform.localRotation.eulerAngles.y+180.0f, 0.0f);
	}
	
	// Send it flying if it got shot
	public void GotShot(RaycastHit hit, Ray r, float power) {
		Debug.Log("Hanging zombie got shot");

		// The force ignores the power argument and the hit normal, and always pushes along the
		// shot ray.
		Vector3 force = r.direction * 50000.0f;
		Debug.Log("Appling force : " + force);
		rigidbody.AddForceAtPosition(force, hit.point);
	}
	
	// Use this for physics considerations
	void FixedUpdate() {
	}
	
	// Drop the rope
	public void LetRopeDrop() {
		// Keeps the rope's current height but moves it above the insertion point, so the bounce
		// tween lands at the attachment spot.
		Vector3 ropePos = new Vector3(ropeInsertionPoint.position.x, rope.transform.position.y, ropeInsertionPoint.position.z);
		
		HOTween.To(rope.transform, 3.0f, new TweenParms().Prop("rotation", Quaternion.identity).Ease(EaseType.EaseOutBounce) );
		// Both tweens share the duration and easing so the rotation and position settle together.
		HOTween.To(rope.transform, 3.0f, new TweenParms().Prop("position", ropePos).Ease(EaseType.EaseOutBounce) );
	}
}
