/*
 * Runs one mission-series button: it shows the series name and the next mission's instructions,
 * plus a progress bar for series with more than one mission. Init stores the series and the click
 * callback and fills the labels from the mission passed in; Refresh refills them from the first
 * incomplete mission. Clicking the border sprite invokes the callback, and Highlight colors that
 * border.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour {

	public UISprite borderSprite;
	public UILabel heading;
	public UILabel description;
	public UIProgressBar progressBar;
	public GameObject specialFlair;
	public UILabel specialFlairLabel;

	/// <summary>
	/// Stored by Init; ClickedMission skips the call while it is null.
	/// </summary>
	private VoidCallback callback;
	private MissionSeries series;

	// Use this for initialization
	void Start () {
		UIEventListener.Get( borderSprite.gameObject ).onClick += ClickedMission;
	}
	
	// Update is called once per frame
	void Update () {

	}

	public MissionSeries GetMissionSeries() {
		return series;
	}

	/// <summary>
	/// Returns the first mission in the series that is not complete, or null when all are done;
	/// Refresh then leaves the button as it is.
	/// </summary>
	private Mission GetNextMission() {
		for ( int i = 0; i < series.missions.Count; i++ ) {
			if ( GameStateManager.instance.IsMissionComplete( series.missions[i] ) == false ) {
				return series.missions[i];
			}
		}
		
		Debug.LogError( "There is no next mission." );
		return null;
	}

	public void Refresh() {
		Mission m = GetNextMission();
		if ( m == null ) {
			return;
		}

		// Uses the same layout rules as Init, but with the mission found by GetNextMission.
		if ( series.missions.Count > 1 ) {
			heading.text = series.seriesName;
			if ( m.instructions != null ) {
				description.text = "Next Mission: " + m.instructions;
			} else {
				description.text = "Next Mission: " + MissionSelect.GetBriefInstructionsForMission( m );
			}
			
			progressBar.gameObject.SetActive( true );
			// Progress counts missions before this one: levelNum 3 in a series of 5 gives (3 - 1)
			// / 5 = 0.4.
			progressBar.value = ( m.levelNum - 1f ) / series.missions.Count;
		} else {
			heading.text = series.seriesName;
			if ( m.instructions != null ) {
				description.text = m.instructions;
			} else {
				description.text = MissionSelect.GetBriefInstructionsForMission( m );
			}
			
			progressBar.gameObject.SetActive( false );
		}
	}

	public void Init( MissionSeries ms, Mission m, VoidCallback cb ) {

		series = ms;

		callback = cb;

		if ( ms.missions.Count > 1 ) {

			heading.text = ms.seriesName;
			if ( m.instructions != null ) {
				description.text = "Next Mission: " + m.instructions;
			} else {
				description.text = "Next Mission: " + MissionSelect.GetBriefInstructionsForMission( m );
			}

			progressBar.gameObject.SetActive( true );
			progressBar.value = ( m.levelNum - 1f ) / ms.missions.Count;
		} else {
			heading.text = ms.seriesName;
			if ( m.instructions != null ) {
				description.text = m.instructions;
			} else {
				description.text = MissionSelect.GetBriefInstructionsForMission( m );
			}
			progressBar.gameObject.SetActive( false );
		}

		// The flair shows for special series and for missions with darkness above 0.5; only the
		// dark case sets "Night Op", so a special daytime series keeps whatever text the label
		// already had.
		if ( ms.seriesType == MissionSeriesType.Special || ( m.atmosphere != null && m.atmosphere.darkness > 0.5f ) ) {
			specialFlair.SetActive( true );
			if ( m.atmosphere != null && m.atmosphere.darkness > 0.5f ) {
				specialFlairLabel.text = "Night Op";
			}
		} else {
			specialFlair.SetActive( false );
		}
	}

	private void ClickedMission( GameObject g ) {
		if ( callback != null )
			callback();
	}

	public void Highlight( bool hlight ) {
		if ( hlight ) {
			borderSprite.color = Color.green;
		} else {
			borderSprite.color = Color.white;
		}
	}

}
