/*
 * Drives a one-time tutorial through a singleton. Shortly after Awake it checks GameStateManager,
 * then either hooks the menu play button or hides the message and disables itself. Menu clicks and
 * mission start show prompts through the shared TutorialMessage. In-game code reports progress via
 * CompletedStep, which records steps in a bool array and shows the next hint. isDone stops further
 * prompts once AllDone arrives or Finish is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
	
	public static TutorialManager instance;
	
	public TutorialMessage message;
	
	private bool[] steps = new bool[7];
	private bool isDone;
	private int currentStepIndex;
	
	void Awake() 
	{
		// Only the first instance registers itself and starts Init; later ones leave instance
		// unchanged.
		if(instance == null)
        {
			instance = this;
            StartCoroutine(Init());
        }
	}
    IEnumerator Init()
    {
        // A short delay comes before the GameStateManager and MenuDirector instances are read.
        yield return new WaitForSeconds(.1f);
        Debug.Log("Starting tutorial");
        if (!GameStateManager.instance.IsTutorialFinished())
        {
            UIEventListener.Get(MenuDirector.instance.playButton).onClick += ClickedPlay;
        }
        else
        {
            message.Hide();
            isDone = true;
            this.enabled = false;
        }
    }
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	void ClickedPlay(GameObject g)
	{
		if (!isDone)
		{
			message.ShowMessage("Tutorial", "Click Play to start killing zombies!", Vector3.zero);
			// Removing the handler before adding it keeps a single ClickedPlayLobby handler,
			// however often Play is clicked.
			UIEventListener.Get(MenuDirector.instance.lobbyRoot.GetComponent<Lobby>().playButton).onClick -= ClickedPlayLobby;
			UIEventListener.Get(MenuDirector.instance.lobbyRoot.GetComponent<Lobby>().playButton).onClick += ClickedPlayLobby;
		}
	}
	
	void ClickedPlayLobby(GameObject g)
	{
		if (!isDone)
		{
			message.ShowMessage("Tutorial", "Click Play again!", Vector3.zero);
		}
	}
	
	public void ClickedPlayMissionSelect() 
	{
		if(!GameStateManager.instance.IsTutorialFinished())
		{
			message.Hide();
		}
	}
	
	public void MissionStarted() 
	{
		if(!GameStateManager.instance.IsTutorialFinished())
		{
			StartCoroutine(DoShowTutScreen());
		}
	}
	
	public void Finish()
	{
		isDone = true;
		message.Hide();
		this.enabled = false;
	}
	
	IEnumerator DoShowTutScreen()
	{
		yield return new WaitForSeconds(0.5f);
		MenuDirector.instance.menusRoot.SetActive(true);
		message.ShowMessage("Look", "Drag to aim. Find the hanging Zombie.", Vector3.zero);
	}
	
	public void CompletedStep(TutorialStep step)
	{
		if(isDone)
			return;
		if(step != TutorialStep.AllDone)
		{
			// The enum value is used as the array index, so it must be below 7.
			int s = (int)step;
			
			// if we already completed a later step, only mark this one as done
			for(int i=s; i < steps.Length; i++)
			{
				if(steps[i])
				{
					steps[s] = true;
					return;
				}
			}
			
			steps[s] = true;
			switch(step)
			{
			case TutorialStep.Look:
				message.Hide();
				message.ShowMessage("Move", "Tap the arrows to move left or right", Vector3.zero);
				// Arrow positions are world positions of the control buttons, nudged 0.4 units
				// sideways; the rotation argument selects which way the arrow points.
				Vector3 screenPos = Director.instance.inGameControls.moveRightButton.transform.position;
                screenPos.x -= .4f;
				message.ShowArrow("Touch", screenPos, 0f);
				break;
			case TutorialStep.Move:
				message.Hide();
                message.ShowMessage("Scope", "Tap the scope button to zoom in", new Vector3(0, -200f, 0));
				screenPos = Director.instance.inGameControls.scopeButton.transform.position;
				screenPos.x += 0.4f;
                message.ShowArrow("Tap", screenPos, 180f);
				break;
			case TutorialStep.ZoomHandle:
				message.Hide();
                message.ShowMessage("Shoot", "Aim and Shoot his hand off!", new Vector3(0, -200f, 0));
				screenPos = Director.instance.inGameControls.triggerButton.transform.position;
                screenPos.x -= .4f;
                message.ShowArrow("Tap", screenPos, 0f);
				break;
			case TutorialStep.Zoom:
				message.Hide();
                message.ShowMessage("Zoom", "Drag the handle to adjust the zoom", new Vector3(0, -200f, 0));
				screenPos = Director.instance.inGameControls.zoomAmountLabel.transform.position;
                screenPos.x -= .4f;
                message.ShowArrow("Drag", screenPos, 0f);
				break;
			case TutorialStep.ShotBodyPart:
				message.Hide();
                message.ShowMessage("Kill", "Only Headshots kill zombies", new Vector3(0, -200f, 0));
				break;
			default:
				message.Hide();
				break;
			}
		}
		else
		{
			// AllDone shows the closing message and sets isDone, but unlike Finish it leaves the
			// component enabled and the message visible.
			message.Hide();
			message.ShowMessage("Done!", "Stock up on weapons and kill some zombies!", Vector3.zero);
			isDone = true;
		}
	}
}
