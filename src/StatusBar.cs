/*
 * Drives a top bar with back and store buttons, stamina and experience bars, and gold and cash
 * counts. Start hooks up the buttons, waits one frame, and records gold and cash as both the shown
 * and the target values. It then starts a polling coroutine on MenuDirector's instance. Every half
 * second the coroutine reads new targets, flashes a label when its total rises, and refreshes the
 * level text. Update moves the shown numbers one unit per frame toward the targets.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class StatusBar : MonoBehaviour {

	public GameObject backButton;

	public GameObject moneyStoreButton;
	public UISlider staminaSlider;
	public UILabel goldLabel;
	public UILabel cashLabel;

	public UILabel experienceLabel;
	public UISlider experienceSlider;

	/// <summary>
	/// Shown values, moved by Update one unit per frame toward the targ values.
	/// </summary>
	int currDispGold;
	int currDispCash;

	int targDispGold;
	int targDispCash;

	/// <summary>
	/// Targets from the previous poll, compared against the new ones to detect an increase.
	/// </summary>
	int lastTargDispCash;
	int lastTargDispGold;

	// experience level displayed
	int currDispExpLevel;
	Tweener expLevTweener;

	IEnumerator Start(){

		UIEventListener.Get(backButton).onClick += ClickedBack;
		UIEventListener.Get(moneyStoreButton).onClick += ClickedMoney;

		yield return null;

		currDispGold = GameStateManager.instance.GetGold();
		currDispCash = GameStateManager.instance.GetCash();

		targDispGold = currDispGold;
		targDispCash = currDispCash;

		lastTargDispCash = targDispCash;
		lastTargDispGold = targDispGold;

		// expeirence
		currDispExpLevel = ExperienceManager.instance.GetExperienceLevel ();
		experienceLabel.text = "[FFFF00]"+ExperienceManager.instance.GetNameForCurrentLevel()+"[-]\nExp LV "+currDispExpLevel;
		// Running the coroutine on MenuDirector ties it to that behaviour's lifetime rather than
		// this one's.
		MenuDirector.instance.StartCoroutine (DoUpdateValuesPeriodically ());
	}


	void ClickedMoney(GameObject g){
		MenuDirector.instance.LoadGUI (GUIScreen.CoinStore, MenuDirector.instance.GetCurrentScreen ());
	}

	void ClickedBack(GameObject g){
		GUIScreen screen = MenuDirector.instance.GetCurrentScreen ();
		GameObject screenRoot = MenuDirector.instance.GetRootForGUI (screen);
		// A screen whose root has a BackHandler component receives ClickedBack through
		// SendMessage; any other screen falls back to MenuDirector.ClickedBack.
		if(screenRoot.GetComponent("BackHandler") != null){
			screenRoot.SendMessage("ClickedBack");
		}else{
			MenuDirector.instance.ClickedBack();
		}
	}

	// Update is called once per frame
	void Update () {
		if (MenuDirector.instance.GetCurrentScreen () == GUIScreen.Root) {
			backButton.SetActive (false);
		} else {
			backButton.SetActive (true);
		}
		// Example: shown 100 and target 130 take 30 frames to count up, one unit each frame.
		if (currDispGold != targDispGold) {
			if(currDispGold < targDispGold){
				currDispGold ++;
			}else{
				currDispGold --;
			}
		}

		if (currDispCash != targDispCash) {
			if(currDispCash < targDispCash){
				currDispCash ++;
			}else{
				currDispCash --;
			}
		}

		// The label is reassigned only when its text differs from the shown number.
		if (!(string.Empty + currDispGold).Equals (goldLabel.text)) {
			goldLabel.text = string.Empty + currDispGold;
		
		}

		if (!(string.Empty + currDispCash).Equals (cashLabel.text)) {
			cashLabel.text = string.Empty + currDispCash;
		}
	}


	IEnumerator DoUpdateValuesPeriodically(){
		yield return null;
		while (true) {
			staminaSlider.value = GameStateManager.instance.GetStamina ();

			experienceSlider.value = ExperienceManager.instance.GetPercentToNextLevel();

			targDispGold = GameStateManager.instance.GetGold();
			targDispCash = GameStateManager.instance.GetCash();

			// Only a rise flashes; a drop just counts down without a colour change.
			if(targDispCash > lastTargDispCash){
				// Runs 18 yoyo loops of 0.3 s, about 5.4 s in all, and then sets the colour back
				// to white.
				HOTween.To(cashLabel, 0.3f, new TweenParms().Prop("color", new Color(0.0f,1.0f,0.0f,0.1f)).Loops(18, LoopType.Yoyo).OnComplete(()=>{
					cashLabel.color = Color.white;
				}));
			}
			if(targDispGold > lastTargDispGold){
				HOTween.To(goldLabel, 0.3f, new TweenParms().Prop("color", new Color(0.0f,1.0f,0.0f,0.1f)).Loops(18, LoopType.Yoyo).OnComplete(()=>{
					goldLabel.color = Color.white;
				}));
			}
			lastTargDispCash = targDispCash;
			lastTargDispGold = targDispGold;

			if(currDispExpLevel != ExperienceManager.instance.GetExperienceLevel()){
				currDispExpLevel = ExperienceManager.instance.GetExperienceLevel();
				experienceLabel.text = "[FFFF00]"+ExperienceManager.instance.GetNameForCurrentLevel()+"[-]\nExp LV "+currDispExpLevel;
				FlashNewExpLevel();
			}

			// Targets, bars and the level are refreshed every half second, while Update animates
			// the counts every frame.
			yield return new WaitForSeconds(0.5f);
		}
	}

	void FlashNewExpLevel(){
		// A new flash starts only when none is running, so level changes during a flash do not
		// stack tweens; each flash is 10 loops of 0.5 s.
		if (expLevTweener == null || expLevTweener.isComplete) {
			expLevTweener = HOTween.To (experienceLabel, 0.5f, new TweenParms ().Prop ("color", new Color (1.0f, 1.0f, 1.0f, 0.1f)).Loops (10, LoopType.Yoyo));
		}
	}
}
