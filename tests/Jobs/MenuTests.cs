/*
 * Each MenuTests case starts from a new game and sets up state through Menu or GameStateManager.
 * It then drives the screens with Play.Do and compares the text Play.Shown reports for named
 * elements, expecting null where no such label should show.
 */
using Xunit;

// Steps the menu tests take through the game's own calls, for play that is not under test.
static class Menu {
	public static void FinishTutorial() {
		// Marks the first mission of the first series complete; the mission select test shows this
		// removing the Tutorial card and bringing in the zone series.
		GameStateManager.instance.AddCompletedMission(MissionManager.instance.GetAllMissionSeries()[0].missions[0].missionID);
	}

	public static void Give(int gold, int cash) {
		GameStateManager.instance.ApplyReward(new MissionReward(gold, cash, 0), 0f);
	}

	public static WeaponVO Own(string weaponID) {
		// Adds the gun to the player's inventory and returns its WeaponVO, ready for
		// SetPrimaryWeapon or SetSecondaryWeapon.
		return GameStateManager.instance.AddWeapon(WeaponsManager.instance.GetGunForID(weaponID));
	}

	public static Mission NextMission(int zone, string seriesName) {
		// Gives the first mission in list order that is not yet complete, or null when all are; ms
		// is null when no series matches, and the next line then throws.
		MissionSeries ms = MissionManager.instance.GetAllMissionSeries().Find(s => s.zoneNumber == zone && s.seriesName == seriesName);
		return ms.missions.Find(m => !GameStateManager.instance.IsMissionComplete(m));
	}
}

public class MenuTests {

	[Fact]
	public void TheStatusBarShowsGoldCashStaminaAndRank() {
		Play.NewGame();
		// 4 gold and 3 cash earn 4 * 5 + 3 * 100 = 320 experience points: level 2.
		GameStateManager.instance.ApplyReward(new MissionReward(4, 3, 0), 1f);
		Play.Do("click playButton", "wait 1");
		Assert.Equal("4", Play.Shown("goldLabel"));
		Assert.Equal("3", Play.Shown("cashLabel"));
		// Stamina reads 1.00 here, the value the stamina test later sees drop to 0.90.
		Assert.Equal("1.00", Play.Shown("staminaSlider"));
		Assert.Equal("[FFFF00]Zombie Killer[-] | Exp LV 2", Play.Shown("experienceLabel"));
	}

	[Fact]
	public void TheLobbyShowsTheEquippedGunsAndUnequipEmptiesTheSecondarySlot() {
		Play.NewGame();
		Gun k98 = WeaponsManager.instance.GetGunForID("k98Sniper");
		GameStateManager.instance.AddUpgrade(k98, k98.GetAllAvailableUpgrades().Find(u => u.GetUpgradeID() == "Stock_1"));
		GameStateManager.instance.SetSecondaryWeapon(Menu.Own("Punisher"));
		Play.Do("click playButton", "wait 1");
		Assert.Equal("K98", Play.Shown("weaponNameTextPrimary"));
		// One valid zone reads "Zone 1" and two or more read "Zones first-last", matching
		// WeaponShop.GetZonesText.
		Assert.Equal("Zone 1", Play.Shown("weaponZonePrimary"));
		Assert.Equal("6", Play.Shown("gunStatsWindowPrimary/capacity"));
		Assert.Equal("0.03", Play.Shown("gunProgressPrimary"));
		Play.Do("click secondaryButton");
		Assert.Equal("Punisher", Play.Shown("weaponNameTextSecondary"));
		Assert.Equal("Zones 1-2", Play.Shown("weaponZoneSecondary"));
		Assert.Equal("12", Play.Shown("gunStatsWindowSecondary/power"));
		Play.Do("click unequipSecondaryButton");
		Assert.Equal("No Weapon Selected", Play.Shown("weaponNameTextSecondary"));
		Assert.Equal("Choose", Play.Shown("swapButtonTextSecondary"));
		Assert.Null(Play.Shown("unequipSecondaryButton/label"));
	}

	[Fact]
	public void APlayedMissionsStaminaIsGoneFromTheBar() {
		Play.NewGame();
		Menu.FinishTutorial();
		Play.Do("click playButton", "click Lobby/playButton", "wait 1");
		Assert.Equal("1", Play.Shown("Zone1/rightSidePanel/staminaUsed"));
		// Starts the mission, clicks skip, then leaves through the pause menu's button2GO before
		// stamina is checked.
		Play.Do("click Zone1/rightSidePanel/playButton", "wait 2", "click skipButton", "wait 1", "click pauseButton", "click button2GO", "wait 1");
		// Stamina goes from 1.00 to 0.90 after a mission whose staminaUsed read 1.
		Assert.Equal("0.90", Play.Shown("staminaSlider"));
	}

	[Fact]
	public void MissionSelectOffersTheTutorialFirstThenTheZoneSeries() {
		Play.NewGame();
		Play.Do("click playButton", "click Lobby/playButton", "wait 1");
		Assert.Equal("Tutorial", Play.Shown("Zone1/grid/Tutorial/heading"));
		// Until the tutorial is done only the Tutorial card shows: there is no Zone1Series card
		// and no zone 2 at all.
		Assert.Null(Play.Shown("Zone1/grid/Zone1Series/heading"));
		Assert.Null(Play.Shown("Zone2/zoneHeading"));

		Menu.FinishTutorial();
		Play.Do("click backButton", "wait 1", "click Lobby/playButton", "wait 1");
		Assert.Null(Play.Shown("Zone1/grid/Tutorial/heading"));
		Assert.Equal("Next Mission: Kill The Zombie", Play.Shown("Zone1/grid/Zone1Series/description"));
		Assert.Equal("Next Mission: Kill All 2 Zombies", Play.Shown("Zone2/grid/Zone2Series/description"));

		Mission heads = Menu.NextMission(1, "Heads");
		Play.Do("click Zone1/grid/Heads/borderSprite");
		Assert.Equal("Heads", Play.Shown("Zone1/rightSidePanel/infoHeading"));
		Assert.Equal("Kill All 2 Zombies | [FF0000]Only Headshots[-]", Play.Shown("Zone1/rightSidePanel/infoDesc"));
		// Rewards are compared with the mission's own data rather than with fixed numbers.
		Assert.Equal("" + heads.reward.gold, Play.Shown("Zone1/rightSidePanel/rewardGold"));
		Assert.Equal("" + heads.reward.cash, Play.Shown("Zone1/rightSidePanel/rewardCash"));
		Assert.Equal("1.5", Play.Shown("Zone1/rightSidePanel/staminaUsed"));
		// The new game's K98 falls short; MenuFixTests shows its Smooth Bore upgrade adding 3.0%
		// to its 50.0% stability.
		Assert.Equal("Stability 51.0% needed", Play.Shown("Zone1/rightSidePanel/equipmentStatus"));
		Assert.Equal("Play", Play.Shown("Zone1/rightSidePanel/playButton/label"));
	}
}
