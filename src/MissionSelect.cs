using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mission select screen: a page per zone with a button per series and an info panel for the chosen
/// series' next mission. MenuDirector sends Refresh whenever the screen is shown.
/// </summary>
public class MissionSelect : MonoBehaviour {

	// One page per zone, zone 1 first.
	public MissionPage[] pages;
	public GameObject missionButtonPrefab;

	class ZonePage {
		public MissionPage page;
		public int zone;
		public List<MissionButton> buttons = new List<MissionButton>();
		public MissionButton selected;
		public Mission mission;
		public EquipmentStatus status;
	}

	private List<ZonePage> zonePages;

	// The goal, worded as InGameControls words it: the last goal among the constraints wins.
	static string GetGoal(Mission m) {
		string goal = MissionManager.instance.GetKillAllMessage(m);
		if (m.missionConstraints == null) {
			return goal;
		}
		foreach (MissionConstraint mc in m.missionConstraints) {
			if (mc.missionType == MissionType.KillAll) {
				goal = MissionManager.instance.GetKillAllMessage(m);
			} else if (mc.missionType == MissionType.KillNumZombies) {
				goal = "Kill " + (int)mc.parm1 + " Zombies";
			} else if (mc.missionType == MissionType.NoLimbs) {
				goal = "Remove All Limbs - [FF0000]Do Not Kill[-]";
			} else if (mc.missionType == MissionType.NoHands) {
				goal = "Remove All Hands - [FF0000]Do Not Kill[-]";
			} else if (mc.missionType == MissionType.JustSurvive) {
				goal = "Just Survive!";
			}
		}
		return goal;
	}

	// The goal followed by the extra rules, joined by sep.
	static string GetInstructions(Mission m, string sep) {
		string inst = GetGoal(m);
		if (m.missionConstraints == null) {
			return inst;
		}
		foreach (MissionConstraint mc in m.missionConstraints) {
			if (mc.missionType == MissionType.OnlyHeadshots) {
				inst += sep + "[FF0000]Only Headshots[-]";
			} else if (mc.missionType == MissionType.TimeLimit) {
				// A negative parm2 marks survive mode: hold out for the time instead of beating it.
				inst += sep + (mc.parm2 < 0f ? "For " : "In ") + (int)mc.parm1 + " Seconds";
			} else if (mc.missionType == MissionType.LimitedAmmo) {
				inst += sep + "Only " + (int)mc.parm1 + " Shots";
			}
		}
		return inst;
	}

	public static string GetBriefInstructionsForMission(Mission m) {
		return GetInstructions(m, " - ");
	}

	public static string GetInstructionsForMission(Mission m) {
		return GetInstructions(m, "\n");
	}

	static Mission GetNextMission(MissionSeries ms) {
		foreach (Mission m in ms.missions) {
			if (GameStateManager.instance.IsMissionComplete(m) == false) {
				return m;
			}
		}
		return null;
	}

	// Built on the first Refresh, which can come before Start.
	void Build() {
		zonePages = new List<ZonePage>();
		for (int i = 0; i < pages.Length; i++) {
			ZonePage zp = new ZonePage();
			zp.page = pages[i];
			zp.zone = i + 1;
			zp.page.zoneHeading.text = "Zone " + zp.zone;
			UIEventListener.Get(zp.page.playButton).onClick += g => ClickedPlay(zp);
			UIEventListener.Get(zp.page.fixEquipmentButton).onClick += g => ClickedFix(zp);
			UIEventListener.Get(zp.page.downloadButton).onClick += ClickedDownload;
			zonePages.Add(zp);
		}

		// Series already complete get no button; a finished series never comes back.
		foreach (MissionSeries ms in MissionManager.instance.GetAllMissionSeries()) {
			Mission next = GetNextMission(ms);
			if (next == null) {
				continue;
			}
			ZonePage zp = zonePages[ms.zoneNumber - 1];
			MissionButton b = NGUITools.AddChild(zp.page.grid.gameObject, missionButtonPrefab).GetComponent<MissionButton>();
			// Named after its series (a name is one word), so each button can be told apart.
			b.name = ms.seriesName.Replace(" ", "");
			b.Init(ms, next, () => {
				zp.selected = b;
				ShowSelected(zp);
			});
			zp.buttons.Add(b);
		}
	}

	public void Refresh() {
		if (zonePages == null) {
			Build();
		}
		// Until the tutorial is finished only its series is offered.
		bool tutorialDone = GameStateManager.instance.IsTutorialFinished();

		foreach (ZonePage zp in zonePages) {
			zp.page.gameObject.SetActive(tutorialDone || zp.zone == 1);

			bool blocked = IsBlocked(zp);
			zp.page.blocker.SetActive(blocked);
			zp.page.downloadButton.SetActive(blocked);
			if (blocked) {
				zp.page.blockerLabel.text = "Zone " + zp.zone + " must be downloaded first";
			}

			MissionButton first = null;
			foreach (MissionButton b in zp.buttons) {
				MissionSeries ms = b.GetMissionSeries();
				bool offered = GetNextMission(ms) != null && (tutorialDone || ms.seriesID == "Tutorial");
				b.gameObject.SetActive(offered);
				if (offered) {
					b.Refresh();
					if (first == null) {
						first = b;
					}
				}
			}
			zp.page.grid.Reposition();

			if (zp.selected == null || !zp.selected.gameObject.activeSelf) {
				zp.selected = first;
			}
			ShowSelected(zp);
		}
	}

	// Zones 2 and 3 are in the extra levels, which must be downloaded first.
	static bool IsBlocked(ZonePage zp) {
		return zp.zone > 1 && !MenuDirector.instance.IsExtraLevelsReady();
	}

	// Fills the page's info panel with the selected series' next mission.
	void ShowSelected(ZonePage zp) {
		MissionPage p = zp.page;
		foreach (MissionButton b in zp.buttons) {
			b.Highlight(b == zp.selected);
		}
		p.rightSidePanel.SetActive(zp.selected != null);
		if (zp.selected == null) {
			return;
		}

		MissionSeries ms = zp.selected.GetMissionSeries();
		Mission m = GetNextMission(ms);
		zp.mission = m;
		zp.status = new EquipmentStatus(m.missionRequirement, WeaponsManager.instance.GetPrimaryGun(), WeaponsManager.instance.GetSecondaryGun(), m.zoneNumber);

		p.infoHeading.text = ms.seriesName;
		if (ms.missions.Count > 1) {
			p.infoHeading.text += " " + (ms.missions.IndexOf(m) + 1) + "/" + ms.missions.Count;
		}
		p.infoDesc.text = m.instructions != null ? m.instructions : GetInstructionsForMission(m);
		p.rewardGold.text = "" + m.reward.gold;
		p.rewardCash.text = "" + m.reward.cash;
		p.staminaUsed.text = m.staminaUsed.ToString("0.#");
		p.equipmentStatus.text = zp.status.GetMessage();
		p.playButton.SetActive(zp.status.CanPlay() && !IsBlocked(zp));
		p.fixEquipmentButton.SetActive(zp.status.IsFixesRecommended() || zp.status.IsFixesRequired());
	}

	void ClickedPlay(ZonePage zp) {
		TutorialManager.instance.ClickedPlayMissionSelect();
		MissionManager.instance.LoadLevelForMission(zp.mission);
	}

	void ClickedFix(ZonePage zp) {
		EquipmentFix fix = zp.status.GetFix();
		switch (fix.fixType) {
		case EquipmentFixType.WrongZonePrimary:
			MenuDirector.instance.FixWrongZonePrimary(fix);
			break;
		case EquipmentFixType.WrongZoneSecondary:
			MenuDirector.instance.FixWrongZoneSecondary(fix);
			break;
		case EquipmentFixType.WrongWeaponPrimary:
			MenuDirector.instance.FixWrongWeaponPrimary(fix);
			break;
		case EquipmentFixType.WrongAttributes:
			MenuDirector.instance.FixWrongAttributes(fix);
			break;
		case EquipmentFixType.NoSecondaryGunAllowed:
			MenuDirector.instance.FixNoSecondaryGunAllowed(fix);
			break;
		}
	}

	void ClickedDownload(GameObject g) {
		StartCoroutine(DoDownloadExtraLevels());
	}

	// The download runs on the MenuDirector, so it goes on if this screen is hidden meanwhile.
	IEnumerator DoDownloadExtraLevels() {
		yield return MenuDirector.instance.StartCoroutine(MenuDirector.instance.DoActuallyLoadExtraLevels());
		Refresh();
	}
}
