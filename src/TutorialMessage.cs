/*
 * Serializable bundle of UI references for a headed text panel and an optional animated pointer
 * arrow. ShowMessage enables the panel at a local position. ShowArrow places the arrow at a world
 * position and starts a HOTween back-and-forth loop. Hide kills any running tween and deactivates
 * the panel, arrow and parent.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

[Serializable]
public class TutorialMessage
{
    public GameObject tutRoot;
    public UIPanel tutPanel;
	public UILabel tutHeading;
	public UILabel tutLabel;
	public GameObject tutArrow;
	public UILabel tutArrowLabel;
    public GameObject messageParent;
	
	private Tweener lastTweener;

	public void ShowMessage (string head, string mess, Vector3 loc)
	{
        messageParent.SetActive(true);
        tutRoot.SetActive(true);
        tutHeading.text = head;
        tutLabel.text = mess;
        tutPanel.gameObject.transform.localPosition = loc;
	}

	public void Hide()
	{
		if(lastTweener != null)
		{
			lastTweener.Kill();
			lastTweener = null;	
		}
		tutRoot.SetActive(false);
		tutArrow.SetActive(false);
        messageParent.SetActive(false);
	}
	
	public void ShowArrow(string arrowMessage, Vector3 loc, float rotation)
	{
		if(lastTweener != null)
		{
			lastTweener.Kill();
			lastTweener = null;	
		}
		tutRoot.SetActive(true);
		tutArrow.SetActive(true);
		
		tutArrow.transform.position = loc;
        // The arrow is turned by 180 plus rotation; for rotation 0 the label is also turned 180,
        // otherwise it is left unrotated.
        tutArrow.transform.localRotation = Quaternion.Euler(0f ,0f, 180 + rotation);
        tutArrowLabel.text = arrowMessage;
        if (rotation == 0f)
        {
            tutArrowLabel.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
        }
		else
        {
            tutArrowLabel.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}
		
		Vector3 end = tutArrow.transform.position;
		// The tween moves the arrow 0.15 units right, or left when rotation is 180, and yoyos for
		// 10 loops.
		end.x += 0.15f * (rotation == 180 ? -1 : 1);
        lastTweener = HOTween.To(tutArrow.transform, 1f, new TweenParms().Prop("position", end).Ease(EaseType.EaseInOutQuad).Loops(10, LoopType.Yoyo));
	}
}
