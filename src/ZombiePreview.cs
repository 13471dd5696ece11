using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Class that lets you show the zombies yet to be fought
/// sequentially before pausing and playing that mission.
/// </summary>
public class ZombiePreview : MonoBehaviour {
	// The root object for showing the preview
	public GameObject zpRoot;
	
	// Text for instructions
	public UILabel zpLabel;
	
	// The skip button
	public GameObject skipButton;
	
	// Saved camera (to restore state after looking through the preview camera)
	public Camera zpCamera;
	
	// Tracking done/skipped showing
	private bool isDoneShowing = false;
	/// <summary>
	/// Set by the skip button and never cleared here, so once skipped every later ShowZombies call
	/// on this component skips at once.
	/// </summary>
	private bool isSkipNow = false;
		
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get (skipButton).onClick = ClickedSkip;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// Handler for skipping
	void ClickedSkip(GameObject g) {
		isSkipNow = true;
	}
	
	// Slow timer magic
	private IEnumerator DoWaitForSeconds( float sec ) {
        // Counts frames with Time.deltaTime rather than using WaitForSeconds, so a skip can end
        // the wait on the next frame.
        float time = 0;
        while( time < sec ) {						
			if (isSkipNow)
				break;
        	time += Time.deltaTime;
			yield return null;
        }
    }
	
	// Run the slow magic preview
    public IEnumerator ShowZombies(Mission m, List<Zombie> zoms, Transform endUpTrans) {				
		// Activate
		zpRoot.SetActive(true);
		
		// Set new text
		zpLabel.text = MissionSelect.GetInstructionsForMission(m);
		
		// Set facing
		zpRoot.transform.rotation = endUpTrans.rotation;
		Vector3 nominalForward = endUpTrans.forward;
		
		// Figure out time between showing zombies, like 2.0 for 1 zombie, 0.5 for 10
		float timeBetween = Mathf.Lerp(2.0f, 0.5f, zoms.Count / 10.0f);
		
		// Loop through zombies	
		for (int i = 0; i < zoms.Count; ++i) {						
			if (isSkipNow)
				break;

			
			// Find a good looking spot to shoot from
			Vector3 potentialSpot = zoms[i].gameObject.transform.position + Vector3.up * 2.0f + nominalForward * (-4.0f);
			Vector3 relativePos = zoms[i].gameObject.transform.position - potentialSpot;
			RaycastHit hit;
			// Looks from the spot toward the zombie to see whether anything blocks the view.
			if (Physics.Raycast(new Ray(potentialSpot, relativePos), out hit, 20.0f)) {
				if (hit.collider.gameObject.layer == LayerMask.NameToLayer("ZombieHitCollider")) {
				}
				else
					potentialSpot = zoms[i].gameObject.transform.position + Vector3.up * 4.0f + nominalForward * (-0.5f);
			} 
			else
				potentialSpot = zoms[i].gameObject.transform.position + Vector3.up * 4.0f + nominalForward * (-0.5f);


			

			// Set this zombie's get position	
			zpRoot.transform.position = potentialSpot;
			zpRoot.transform.LookAt( zoms[i].gameObject.transform );
			
			// Wait for some amount of time
			yield return StartCoroutine( DoWaitForSeconds(timeBetween) );
			if (isSkipNow)
				break;

			
			// Move over to next zombie
			if (i < zoms.Count - 1) {
				// Uses the default offset of the framing step; where that spot is blocked, the next
				// pass of the loop moves the camera on to the higher spot.
				Vector3 nextPos = zoms[i+1].gameObject.transform.position + Vector3.up * 2.0f + nominalForward * (-4.0f);				
				float dist = Vector3.Distance(nextPos, zpRoot.transform.position);
				// At 50 units or more the move is not tweened and the next pass jumps the camera
				// there.
				if (dist < 50.0f) {
					HOTween.To(zpRoot.transform, 0.5f, new TweenParms().Prop("position", nextPos).Ease(EaseType.EaseInOutQuad) );
					yield return StartCoroutine(  DoWaitForSeconds(0.5f) );				
				}				
			}			
		}
		
		// Sail back to initial position
		HOTween.To(zpRoot.transform, 2.0f, new TweenParms().Prop("position", endUpTrans.position).Ease(EaseType.EaseInOutQuad) );
		// Position and rotation tweens run together over 2 s. The two 1 s waits below cover that
		// time before the root is hidden.
		HOTween.To(zpRoot.transform, 2.0f, new TweenParms().Prop("rotation", endUpTrans.rotation).Ease(EaseType.EaseInOutQuad) );
		
		// Fade out text
		Color labCol = zpLabel.color;
		labCol.a = 0.0f;
		// Only alpha is faded, and it is never restored here, so a later preview needs the label
		// made opaque again.
		HOTween.To(zpLabel, 2.0f, new TweenParms().Prop("color", labCol) );				
		
		// Fade out skip button
		UISprite skipSprite = skipButton.GetComponent<UISprite>();
		Color skipCol = skipSprite.color;
		skipCol.a = 0.0f;
		HOTween.To(skipSprite, 2.0f, new TweenParms().Prop("color", skipCol) );				
		
		// Wait for slide back
		yield return StartCoroutine( DoWaitForSeconds(1.0f) );
		
		// Hide
		yield return StartCoroutine( DoWaitForSeconds(1.0f) );
		// If skipped, these waits end at once and the root hides while the 2 s tweens are still
		// running.
		zpRoot.SetActive(false);
	}
	
	// Indicate that we are done showing
	void DoneShowing() {
		isDoneShowing = true;
	}
}
