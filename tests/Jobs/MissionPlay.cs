using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Playing a mission as a user does: start it from the mission select screen, read the zombies'
/// directions off `screen`, turn the view with drags on lookAroundButton and pull the trigger.
/// </summary>
public static class MissionPlay {

	/// <summary>
	/// A new game past the tutorial (and past the first missions of the series), then the next
	/// mission of the named zone 1 series button, its preview skipped. Returns the cash reward
	/// the mission select screen offered for it.
	/// </summary>
	public static string Start(string series, int done = 0, Action give = null) {
		Play.NewGame();
		Menu.FinishTutorial();
		foreach (MissionSeries ms in MissionManager.instance.GetAllMissionSeries()) {
			if (ms.zoneNumber == 1 && ms.seriesName.Replace(" ", "") == series) {
				foreach (Mission m in ms.missions.GetRange(0, done)) {
					GameStateManager.instance.AddCompletedMission(m.missionID);
				}
			}
		}
		if (give != null) {
			give();
			GameStateManager.instance.SaveState();
		}
		Play.Restart();
		Play.Do("click playButton", "click Lobby/playButton", "wait 1", "click Zone1/grid/" + series + "/borderSprite");
		string reward = Play.Shown("Zone1/rightSidePanel/rewardCash");
		Begin();
		return reward;
	}

	/// <summary>
	/// Play on the mission select screen, then Enter.
	/// </summary>
	public static void Begin() {
		Play.Do("click Zone1/rightSidePanel/playButton");
		Enter();
	}

	/// <summary>
	/// Waits out the loading, skips the zombie preview and waits for the trigger.
	/// </summary>
	public static void Enter() {
		Play.Do("wait 1");
		if (Commands.Find("skipButton") != null) {
			Play.Do("click skipButton");
		}
		for (int i = 0; i < 20 && (!InMission() || Commands.Find("triggerButton") == null); i++) {
			Play.Do("wait 0.5");
		}
	}

	public static bool InMission() {
		return Play.Do("screen").Contains("view centre (");
	}

	/// <summary>
	/// The turn (right +) and tilt (up +) in degrees to a part, from `screen`; a zombie's head
	/// is "head" on its zombie line, any other part is read off the parts line.
	/// </summary>
	public static float[] Direction(string shown, string part, int zombie = 1) {
		Match m = part == "head"
			? Regex.Match(shown, "^zombie " + zombie + " .*; head ([0-9.]+) (left|right) ([0-9.]+) (up|down)", RegexOptions.Multiline)
			: Regex.Match(shown, " " + part + " ([0-9.]+) (left|right) ([0-9.]+) (up|down);");
		if (!m.Success) {
			return null;
		}
		float turn = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) * (m.Groups[2].Value == "left" ? -1f : 1f);
		float tilt = float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture) * (m.Groups[4].Value == "down" ? -1f : 1f);
		return new[] { turn, tilt };
	}

	/// <summary>
	/// What the view's centre points at, e.g. ".../Zombie(Clone)/Hips/Spine/Neck/Head".
	/// </summary>
	public static string Centre(string shown) {
		Match m = Regex.Match(shown, @"^view centre \([^)]*\): (.*?)( at [0-9.]+ m)?\r?$", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value : null;
	}

	/// <summary>
	/// Drags the view onto the part and pulls the trigger once the view's centre is on it (the
	/// scope sways, so it waits for that). A drag of one pixel turns the view 0.22 degrees at the
	/// default sensitivity, a tenth of that in the scope. False when the part can't be hit.
	/// </summary>
	public static bool Shoot(string part, int zombie = 1) {
		string hitName = part == "head" ? "Head" : part;
		for (int i = 0; i < 60; i++) {
			string shown = Play.Do("screen");
			// The parts line is for the zombie nearest the view's centre: its head first.
			bool onZombie = part == "head" || shown.Contains("parts of zombie " + zombie + ":");
			float[] d = Direction(shown, onZombie ? part : "head", zombie);
			if (d == null) {
				return false;
			}
			string centre = Centre(shown);
			if (onZombie && centre != null && centre.EndsWith("/" + hitName) && Commands.Find("triggerButton") != null) {
				Play.Do("click triggerButton");
				return true;
			}
			float perPixel = Commands.Find("zoomAmountLabel") != null ? 0.022f : 0.22f;
			Play.Do(string.Format(CultureInfo.InvariantCulture, "drag lookAroundButton {0:0.00} {1:0.00}", d[0] / perPixel, d[1] / perPixel), "wait 0.1");
		}
		return false;
	}

	/// <summary>
	/// Head shots at the nearest zombie, one after another, until none is left or the mission
	/// is over. Returns the number of shots.
	/// </summary>
	public static int KillAll() {
		int shots = 0;
		for (int i = 0; i < 40 && InMission() && Play.Do("screen").Contains("zombie 1 "); i++) {
			if (Shoot("head", Nearest())) {
				shots++;
			}
		}
		return shots;
	}

	/// <summary>
	/// The number of the nearest living zombie.
	/// </summary>
	public static int Nearest() {
		MatchCollection ms = Regex.Matches(Play.Do("screen"), @"^zombie (\d+) .*, ([0-9.]+) m; head", RegexOptions.Multiline);
		return ms.Cast<Match>().OrderBy(m => float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)).Select(m => int.Parse(m.Groups[1].Value)).FirstOrDefault();
	}

	/// <summary>
	/// Waits until the result screen shows, and returns what it says.
	/// </summary>
	public static string Result() {
		for (int i = 0; i < 80 && Play.Shown("resultLabel") == null; i++) {
			Play.Do("wait 1");
		}
		return Play.Shown("resultLabel");
	}
}
