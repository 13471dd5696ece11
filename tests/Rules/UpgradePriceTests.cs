/*
 * Checks Gun.CalcUpgradePrices. Gold prices grow with the square root of the gun's gold price over
 * 20, times a category weight and a level weight, and some categories also get a cash option. Cash
 * reads the cash value from a double price or a single one.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Rules;

public class UpgradePriceTests : RuleTest {
	static int Cash(Price p) {
		if (p.isDoublePrice) return p.doublePrice.cashOption.val;
		return p.singlePrice.currency == Currency.Cash ? p.singlePrice.val : 0;
	}

	static Price PriceOf(Gun g, string upgradeID) {
		return g.GetAllAvailableUpgrades().Find(u => u.GetUpgradeID() == upgradeID).price;
	}

	[Fact]
	public void PricesScaleWithTheGunsGoldPriceTheCategoryAndTheLevel() {
		Gun gun = MakeGun<K98Sniper>("k98Sniper", WeaponType.Sniper, GunAttributes.Zero(), 1);
		gun.price = new Price(2000, 0);
		gun.CalcUpgradePrices();
		// sqrt(2000 / 20) = 10; level 1 weighs 1.4, level 4 2.6, level 5 3.
		var cases = new (string id, int gold, int cash)[] {
			("Ammo_1", 43, 0), ("Stock_1", 55, 0), ("Barrel_1", 36, 0),
			("Muzzle_1", 15, 308), ("NightVision_1", 29, 602), ("Sight_1", 25, 532),
			("Ammo_5", 93, 0), ("Muzzle_4", 29, 572), ("NightVision_5", 63, 1290),
		};
		// Stock_1 is 3.9 × 10 × 1.4 = 54.6, rounded to 55. The same weight gives the K98 its
		// 5-gold stock upgrade.
		foreach (var c in cases) {
			Price p = PriceOf(gun, c.id);
			Assert.Equal(c.gold, p.GetGoldPrice());
			Assert.Equal(c.cash, Cash(p));
		}
	}

	[Fact]
	public void AGunWorksItsPricesOutOnlyOnce() {
		Gun gun = MakeGun<K98Sniper>("k98Sniper", WeaponType.Sniper, GunAttributes.Zero(), 1);
		gun.price = new Price(2000, 0);
		gun.CalcUpgradePrices();
		gun.price = new Price(8000, 0);
		gun.CalcUpgradePrices();
		// A gold price of 8000 would give sqrt(400) = 20 and double the prices, yet Ammo_1 keeps
		// its first 43.
		Assert.Equal(43, PriceOf(gun, "Ammo_1").GetGoldPrice());
	}
}
