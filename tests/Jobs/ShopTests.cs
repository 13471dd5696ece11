/*
 * Works through the shop, purchase, swap and upgrade screens from a new game and checks their
 * labels. Menu.Give adds gold first, then cash: Give(0, 1600) pays for the 1500-cash Punisher, and
 * Give(10, 0) pays for a 5-gold upgrade. Menu.Own grants a gun without buying it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests {

	[Fact]
	public void TheShopListsTheGunsByZoneThenPrice() {
		Play.NewGame();
		Play.Do("click playButton", "click weaponsShopButton", "wait 1");
		List<string> listed = new List<string>();
		// The grid's child order is the order shown, and only the k98 starts owned.
		foreach (Transform button in Commands.Find("Weapons/grid").transform) {
			listed.Add(button.name);
		}
		Assert.Equal(new[] { "k98Sniper", "Punisher", "Retribution", "BrowningSniper", "RangerSniper", "Equalizer", "TacticalSniper", "Intimidator", "Eliminator", "SpecialOpsSniper" }, listed);
		Assert.Equal("Owned", Play.Shown("grid/k98Sniper/ownedGO/label"));
		Assert.Null(Play.Shown("grid/Punisher/ownedGO/label"));
	}

	[Fact]
	public void BuyingWithEnoughCashMakesTheGunOwned() {
		Play.NewGame();
		Menu.Give(0, 1600);
		Play.Do("click playButton", "click weaponsShopButton", "wait 1", "click Weapons/grid/Punisher");
		Assert.Equal("1500", Play.Shown("cashRoot/cashCost"));
		Play.Do("click BuyButtonDouble(Clone)/cashRoot");
		Assert.Equal("Owned", Play.Shown("grid/Punisher/ownedGO/label"));
		// Once the gun is owned, its cash cost label disappears.
		Assert.Null(Play.Shown("cashRoot/cashCost"));
	}

	[Fact]
	public void TooLittleMoneyOffersTheCoinStoreOnTheRightTab() {
		Play.NewGame();
		Menu.Give(0, 700);
		Play.Do("click playButton", "click weaponsShopButton", "wait 1", "click Weapons/grid/Punisher", "click BuyButtonDouble(Clone)/cashRoot");
		// 700 cash against the 1500 price is the 800 short reported.
		Assert.Equal("You are short 800 Cash. Here's an offer to cover the difference.", Play.Shown("modalRoot/message"));
		Play.Do("click button1GO", "wait 1");
		// The coin store opens on its cash tab with cash_small highlighted, and gold items are not
		// shown.
		Assert.Equal("Best offer", Play.Shown("cashRoot/cash_small/offerHighlight/label"));
		Assert.Null(Play.Shown("goldRoot/gold_small/nameLabel"));
		Assert.Null(Play.Shown("grid/Punisher/ownedGO/label"));
	}

	[Fact]
	public void SwappingEquipsAnOwnedGunAndTheLobbyShowsIt() {
		Play.NewGame();
		Menu.Own("Punisher");
		Play.Do("click playButton", "wait 1", "click secondaryButton", "click swapButtonSecondary", "wait 1");
		Assert.Equal("Choose Secondary Weapon", Play.Shown("Swap/headingLabel"));
		Play.Do("click Swap/grid/Punisher", "click equipButton", "wait 1");
		Assert.Equal("Punisher", Play.Shown("weaponNameTextSecondary"));

		// Equipping the secondary Punisher as primary swaps the slots, so the K98 that was primary
		// becomes the secondary.
		Play.Do("click primaryButton", "click swapButtonPrimary", "wait 1", "click Swap/grid/Punisher", "click equipButton", "wait 1");
		Assert.Equal("Punisher", Play.Shown("weaponNameTextPrimary"));
		Play.Do("click secondaryButton");
		Assert.Equal("K98", Play.Shown("weaponNameTextSecondary"));
	}

	[Fact]
	public void UpgradingShowsTheChangeBeforeBuyingAndTheNewStatsAfter() {
		Play.NewGame();
		Menu.Give(10, 0);
		Play.Do("click playButton", "wait 1", "click upgradeButtonPrimary", "wait 1", "click Upgrade/grid/Stock");
		Assert.Equal("Solid Stock (Level 1)", Play.Shown("Upgrade/upgradeLabel"));
		// Before buying, the window shows capacity 5 and a green +1. After buying it shows 6 and
		// the next level's +1.
		Assert.Equal("5[00FF00]+1[-]", Play.Shown("Upgrade/statsWindow/capacity"));
		// Gun.CalcUpgradePrices from the K98's 20 gold: 3.9 * sqrt(20 / 20) * 1.4 = 5 gold.
		Assert.Equal("5", Play.Shown("Upgrade/buyButtonHolder/BuyButtonSingle(Clone)/buttonRoot/cost"));
		Play.Do("click BuyButtonSingle(Clone)/buttonRoot", "wait 1");
		Assert.Equal("Level 1", Play.Shown("grid/Stock/levelNum"));
		Assert.Equal("6[00FF00]+1[-]", Play.Shown("Upgrade/statsWindow/capacity"));
		Play.Do("click backButton", "wait 1");
		Assert.Equal("6", Play.Shown("gunStatsWindowPrimary/capacity"));
		Assert.Equal("0.03", Play.Shown("gunProgressPrimary"));
	}
}
