using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds every mission series (the tutorial first, then zones 1 to 3) and starts a mission's level.
/// </summary>
public class MissionManager : MonoBehaviour {

	public static MissionManager instance;

	private List<MissionSeries> allSeries;

	void Awake() {
		if (instance == null) {
			instance = this;
		}
	}

	public List<MissionSeries> GetAllMissionSeries() {
		// Built once: the zones draw rewards from one seeded random, so a rebuild would change them.
		if (allSeries == null) {
			allSeries = new List<MissionSeries>();
			// The tutorial: only the hanging zombie, no preview, no stamina. Its series is named
			// "Tutorial", which gives it the fixed seriesID "Tutorial".
			Mission tutorial = new Mission(1, 1, 0f, ZombieDifficulty.Easiest, 0, CommonZombieSettings.Yosemite1, new MissionReward(0, 50, 0), "Tutorial");
			tutorial.shouldShowHangingZombies = true;
			tutorial.isSkipPreview = true;
			allSeries.Add(new MissionSeries(MissionSeriesType.NormalProgress, 1, new List<Mission>() { tutorial }, "Tutorial"));
			allSeries.AddRange(new MissionsZone1().GetMissions());
			allSeries.AddRange(new MissionsZone2().GetMissions());
			allSeries.AddRange(new MissionsZone3().GetMissions());
			foreach (MissionSeries series in allSeries) {
				foreach (Mission m in series.missions) {
					AddKillAllToLimitsOnly(m);
				}
			}
		}
		return allSeries;
	}

	// Rules alone (a time or ammo limit, only headshots) set no goal: a limit is met from the
	// start, so ZombieManager would end such a mission at once, and InGameControls would show no
	// headline. Their goal is to kill them all within the rules.
	void AddKillAllToLimitsOnly(Mission m) {
		if (m.missionConstraints == null) {
			return;
		}
		foreach (MissionConstraint mc in m.missionConstraints) {
			if (mc.missionType != MissionType.TimeLimit && mc.missionType != MissionType.LimitedAmmo && mc.missionType != MissionType.OnlyHeadshots) {
				return;
			}
		}
		m.missionConstraints.Insert(0, new MissionConstraint(MissionType.KillAll, 0, 0));
	}

	// The hanging zombie counts as one more zombie to kill.
	public string GetKillAllMessage(Mission m) {
		int num = m.numZombies + (m.shouldShowHangingZombies ? 1 : 0);
		if (num == 1) {
			return "Kill The Zombie";
		}
		return "Kill All " + num + " Zombies";
	}

	public bool IsSurvivalMission(Mission m) {
		if (m.missionConstraints == null) {
			return false;
		}
		foreach (MissionConstraint mc in m.missionConstraints) {
			if (mc.missionType == MissionType.JustSurvive) {
				return true;
			}
		}
		return false;
	}

	public void LoadLevelForMission(Mission m) {
		if (m.staminaUsed <= GameStateManager.instance.GetStamina() * GameStateManager.maxStamina) {
			// Runs on the MenuDirector, which outlives the screens and levels it hides.
			MenuDirector.instance.StartCoroutine(MenuDirector.instance.DoLoadLevel(m));
		} else {
			ModalWindow.instance.ShowMessage("Not Enough Stamina", "This mission needs " + m.staminaUsed.ToString("0.#") + " stamina. Stamina refills with time.", new ModalButton("OK", () => {}), null);
		}
	}
}
