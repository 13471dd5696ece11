/*
 * Drives the menus of a new game with the tutorial done into missions whose equipment status is
 * wrong. Each test clicks the fix button and checks which screen opens and what it shows. The
 * shared helper also buys the suggested gun with granted gold, returns to mission select, fixes
 * again and equips the gun, then expects the status "Ready To Play!".
 */
using Xunit;

// Each equipment fix on the mission select screen lands on the screen that makes it.
public class MenuFixTests {

	static void ChooseSeries(int zone, string series) {
		// Clicks through two play buttons to mission select, then picks the series card in that
		// zone's grid.
		Play.Do("click playButton", "click Lobby/playButton", "wait 1", "click Zone" + zone + "/grid/" + series + "/borderSprite");
	}

	static void ClickFix(int zone) {
		Play.Do("click Zone" + zone + "/rightSidePanel/fixEquipmentButton", "wait 1");
	}

	// The fix shows the gun in the shop; once it is bought the fix leads to the swap screen for the
	// slot, where equipping it makes the mission playable.
	static void BuyThenEquipThroughTheFix(int zone, string gun, string slot) {
		ClickFix(zone);
		Assert.Equal(gun, Play.Shown("Weapons/weaponNameLabel"));
		// 40 gold and no cash are granted first, so the gold price can be paid without the coin
		// store.
		Menu.Give(40, 0);
		// Back must return to mission select for the second fix click; WeaponShop's fix entry
		// points make mission select Back's target.
		Play.Do("click BuyButtonDouble(Clone)/goldRoot", "click backButton", "wait 1");
		// The gun is owned now, so the same fix opens the swap screen instead of the shop.
		ClickFix(zone);
		Assert.Equal("Choose " + slot + " Weapon", Play.Shown("Swap/headingLabel"));
		Assert.Equal(gun, Play.Shown("Swap/weaponNameLabel"));
		Play.Do("click equipButton", "wait 1");
		Assert.Equal("Ready To Play!", Play.Shown("Zone" + zone + "/rightSidePanel/equipmentStatus"));
	}

	[Fact]
	public void AHandgunMissionsFixLeadsToTheShopThenToTheSwapScreen() {
		Play.NewGame();
		Menu.FinishTutorial();
		ChooseSeries(1, "Handguns");
		Assert.Equal("Handgun needed", Play.Shown("Zone1/rightSidePanel/equipmentStatus"));
		// No play button label is expected while the mission's equipment is wrong.
		Assert.Null(Play.Shown("Zone1/rightSidePanel/playButton/label"));
		BuyThenEquipThroughTheFix(1, "Punisher", "Primary");
	}

	[Fact]
	public void AWrongZonePrimaryLeadsToAGunOfItsTypeInTheShopThenToTheSwapScreen() {
		Play.NewGame();
		Menu.FinishTutorial();
		ChooseSeries(2, "Zone2Series");
		Assert.Equal("Gun not valid for this zone", Play.Shown("Zone2/rightSidePanel/equipmentStatus"));
		BuyThenEquipThroughTheFix(2, "Ranger", "Primary");
	}

	// The primary fits the zone but can't fill the secondary slot.
	[Fact]
	public void AWrongZoneSecondaryLeadsToTheShopThenToTheSwapScreenForTheSecondarySlot() {
		Play.NewGame();
		Menu.FinishTutorial();
		GameStateManager.instance.SetSecondaryWeapon(Menu.Own("Equalizer"));
		ChooseSeries(1, "Zone1Series");
		Assert.Equal("Secondary gun not valid for this zone", Play.Shown("Zone1/rightSidePanel/equipmentStatus"));
		BuyThenEquipThroughTheFix(1, "Punisher", "Secondary");
	}

	[Fact]
	public void WrongAttributesLeadToTheUpgradeThatMakesThem() {
		Play.NewGame();
		Menu.FinishTutorial();
		ChooseSeries(1, "Heads");
		ClickFix(1);
		Assert.Equal("K98", Play.Shown("Upgrade/weaponNameLabel"));
		Assert.Equal("Smooth Bore (Level 1)", Play.Shown("Upgrade/upgradeLabel"));
		// NGUI colour markup: 50.0% stability with +3.0% in green, enough for the 51.0% that the
		// Heads mission needs in MenuTests.
		Assert.Equal("50.0%[00FF00]+3.0%[-]", Play.Shown("Upgrade/statsWindow/stability"));
	}

	[Fact]
	public void NoSecondaryGunAllowedLeadsToTheLobbysSecondaryPage() {
		Play.NewGame();
		Menu.FinishTutorial();
		GameStateManager.instance.SetPrimaryWeapon(Menu.Own("Punisher"));
		// The K98 that a new game already holds goes into the secondary slot, which Handguns
		// missions forbid.
		GameStateManager.instance.SetSecondaryWeapon(GameStateManager.instance.GetWeaponVOForID("k98Sniper"));
		ChooseSeries(1, "Handguns");
		Assert.Equal("No secondary gun allowed for this mission", Play.Shown("Zone1/rightSidePanel/equipmentStatus"));
		ClickFix(1);
		Assert.Equal("K98", Play.Shown("weaponNameTextSecondary"));
		Assert.Equal("Unequip", Play.Shown("unequipSecondaryButton/label"));
	}
}
