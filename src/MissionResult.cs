/*
 * Fills and runs the end-of-mission result panel. Init records the mission, shows shot counts and
 * accuracy, and picks which buttons and rewards to show from the success flag, using
 * HasNextMission for the Next button. The handlers wired in Start return to mission select or the
 * weapons store; Restart also reloads the mission stored by Init, so Init must run before Restart
 * is clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionResult : MonoBehaviour {

	public UILabel resultLabel;
	public UILabel resultDetail;
	public UILabel cashRewardLabel;
	public UILabel goldRewardLabel;
	public UILabel shotsTakenLabel;
	public UILabel shotsAccurateLabel;
	public UILabel accuracyLabel;
	public UILabel timeLabel;

	public GameObject restartButton;
	public GameObject weaponShopButton;
	public GameObject nextButton;

	private Mission currMission;

	// Use this for initialization
	void Start () {
		UIEventListener.Get( restartButton ).onClick += ClickedRestart;
		UIEventListener.Get( weaponShopButton ).onClick += ClickedWeaponsShop;
		UIEventListener.Get( nextButton ).onClick += ClickedNext;
	}
	
	// Update is called once per frame
	void Update () {

	}

	void ClickedRestart( GameObject g ) {
		MenuDirector.instance.LoadGUI( GUIScreen.MissionSelect, GUIScreen.Result );
		MissionManager.instance.LoadLevelForMission( currMission );
	}

	void ClickedWeaponsShop( GameObject g ) {
		MenuDirector.instance.LoadGUI( GUIScreen.Weapons, GUIScreen.Result );
	}

	void ClickedNext( GameObject g ) {
		MenuDirector.instance.LoadGUI( GUIScreen.MissionSelect, GUIScreen.Result );
	}

	/// <summary>
	/// Finds the mission by ID in every series and returns true only if the mission right after it
	/// exists and is not yet complete; the last mission of a series gives false.
	/// </summary>
	bool HasNextMission( Mission m ) {
		List<MissionSeries> series = MissionManager.instance.GetAllMissionSeries();
		foreach ( MissionSeries ms in series ) {
			for ( int i = 0; i < ms.missions.Count; i++ ) {
				if ( ms.missions[i].missionID.Equals( m.missionID ) ) {
					if ( ms.missions.Count > (i+1) ) {
						if ( GameStateManager.instance.IsMissionComplete( ms.missions[i+1] ) == false ) {
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	public void Init( Mission m, bool success, float shotsTaken = 0, float shotsAccurate = 0 ) {

		currMission = m;

		resultDetail.text = m.instructions;
		shotsTakenLabel.text = "" + shotsTaken;
		shotsAccurateLabel.text = "" + shotsAccurate;
		
		if ( shotsTaken > 0 ) {
			// For example, 8 accurate of 10 shots gives 0.8, a color 80% of the way from red to
			// green, shown in percent format; with zero shots the division is skipped and N/A is
			// shown.
			float pct = shotsAccurate / shotsTaken;
			Color pctColor = Color.Lerp( Color.red, Color.green, pct );
			accuracyLabel.color = pctColor;
			accuracyLabel.text = pct.ToString( "P" );
		} else {
			accuracyLabel.color = Color.white;
			accuracyLabel.text = "N/A";
		}

		// On success, restart is hidden and the mission's rewards are shown; on failure, both
		// reward labels read 0.
		if ( success ) {
			restartButton.SetActive( false );
			resultLabel.text = "Mission\nComplete";

			if ( HasNextMission( m ) ) {
				nextButton.SetActive( true );
			} else {
				nextButton.SetActive( false );
			}

			cashRewardLabel.text = "" + m.reward.cash;
			goldRewardLabel.text = "" + m.reward.gold;
		} else {
			nextButton.SetActive( false );

			// Restart is hidden when the mission's stamina cost is more than the stamina points
			// left, GetStamina() times maxStamina (10). For example, staminaUsed 2 with stamina
			// 0.15 gives 2 > 1.5, so the button is hidden.
			if ( m.staminaUsed > GameStateManager.instance.GetStamina() * GameStateManager.maxStamina ) {
				restartButton.SetActive( false );
			} else {
				restartButton.SetActive( true );
			}
			resultLabel.text = "Mission\nFailed";
			cashRewardLabel.text = "0";
			goldRewardLabel.text = "0";
		}
	}
}
