/*
 * Checks EquipmentStatus, which weighs a mission requirement against the primary and secondary
 * guns in a zone. It reports one fix and its message, whether play is allowed, and whether fixing
 * is required or only recommended. The tests pin down the order of checks: the primary's zone,
 * weapon type, attributes, the one-gun rule, then the secondary's zone. MakeGun's trailing numbers
 * match the zones each gun is valid in: sniper 1 and 2, pistol 1.
 */
using UnityEngine;
using Xunit;

namespace Rules;

public class EquipmentStatusTests : RuleTest {
	/// <summary>
	/// Both guns share these attributes, so a requirement copied from mid is met exactly.
	/// </summary>
	static readonly GunAttributes mid = new GunAttributes(50, 0.5f, 4, 2, 1, 5, 30, 40, 10);
	readonly Gun sniper, pistol;

	public EquipmentStatusTests() {
		sniper = MakeGun<K98Sniper>("k98Sniper", WeaponType.Sniper, mid, 1, 2);
		pistol = MakeGun<Punisher>("Punisher", WeaponType.Handgun, mid, 1);
	}

	/// <summary>
	/// optional decides whether a failed check blocks play or only recommends a fix; oneGun forbids
	/// a secondary.
	/// </summary>
	static MissionRequirement Req(bool optional, GunAttributes min, WeaponType type = WeaponType.Sniper, bool oneGun = false) {
		return new MissionRequirement(type, optional, min, oneGun);
	}

	/// <summary>
	/// GetFix always returns a fix, even for a ready status, where its type is the default.
	/// </summary>
	static void Expect(EquipmentStatus s, bool canPlay, bool required, bool recommended, EquipmentFixType fix, string message) {
		Assert.Equal(message, s.GetMessage());
		Assert.Equal(fix, s.GetFix().fixType);
		Assert.Equal(canPlay, s.CanPlay());
		Assert.Equal(required, s.IsFixesRequired());
		Assert.Equal(recommended, s.IsFixesRecommended());
	}

	[Fact]
	public void PrimaryOutsideTheZoneBlocksBeforeAnyOtherCheck() {
		// Zone 3 is outside the sniper's zones, so the wrong-zone fix is reported although the
		// type and power fail too.
		EquipmentStatus s = new EquipmentStatus(Req(false, GunAttributes.MinPower(999), WeaponType.Shotgun), sniper, pistol, 3);
		Expect(s, false, true, false, EquipmentFixType.WrongZonePrimary, "Gun not valid for this zone");
		Assert.Equal(3, s.GetFix().zoneNeeded);
		// The fix looks for a gun of the type the mission asks for, else of the primary's type.
		Assert.Equal(WeaponType.Shotgun, s.GetFix().weaponTypeNeededPrimary);
		Assert.Equal(WeaponType.Sniper, new EquipmentStatus(null, sniper, pistol, 3).GetFix().weaponTypeNeededPrimary);
	}

	[Fact]
	public void WrongWeaponTypeBlocksWhenRequiredAndIsRecommendedWhenOptional() {
		// With no secondary, only the primary's checks can fail.
		EquipmentStatus s = new EquipmentStatus(Req(false, GunAttributes.MinPower(999), WeaponType.Handgun), sniper, null, 1);
		Expect(s, false, true, false, EquipmentFixType.WrongWeaponPrimary, "Handgun needed");
		Assert.Equal(WeaponType.Handgun, s.GetFix().weaponTypeNeededPrimary);
		s = new EquipmentStatus(Req(true, GunAttributes.MinPower(999), WeaponType.Handgun), sniper, null, 1);
		Expect(s, true, false, true, EquipmentFixType.WrongWeaponPrimary, "Handgun recommended");
	}

	[Fact]
	public void EachAttributeFailsInItsOwnDirectionWithItsMessage() {
		// Each case starts from GunAttributes.Base and tightens one attribute past mid. Each
		// message shows the amount in that attribute's unit and precision.
		var cases = new (GunAttributes min, WeaponAttributeFix stat, float amount, string message)[] {
			(GunAttributes.Base().WithLoudness(30), WeaponAttributeFix.Loudness, 30, "Loudness 30m needed"),
			(GunAttributes.Base().WithRecoil(8), WeaponAttributeFix.Recoil, 8, "Recoil 8.0 needed"),
			(GunAttributes.Base().WithStability(0.6f), WeaponAttributeFix.Stability, 0.6f, "Stability 60.0% needed"),
			(GunAttributes.Base().WithMaxZoom(5), WeaponAttributeFix.MaxZoom, 5, "Max Zoom 5.0X needed"),
			(GunAttributes.Base().WithNightVision(45), WeaponAttributeFix.NightVisionTime, 45, "Night Vision 45.0s needed"),
			(GunAttributes.Base().WithCapacity(6), WeaponAttributeFix.Capacity, 6, "Capacity 6 needed"),
			(GunAttributes.Base().WithFireTime(0.5f), WeaponAttributeFix.FireTime, 0.5f, "Fire Time 0.50s needed"),
			(GunAttributes.Base().WithReloadTime(1.5f), WeaponAttributeFix.ReloadTime, 1.5f, "Reload 1.5s needed"),
			(GunAttributes.MinPower(60), WeaponAttributeFix.Power, 60, "Power 60 needed"),
		};
		foreach (var c in cases) {
			EquipmentStatus s = new EquipmentStatus(Req(false, c.min), sniper, null, 1);
			Expect(s, false, true, false, EquipmentFixType.WrongAttributes, c.message);
			EquipmentFix fix = s.GetFix();
			Assert.Equal(c.stat, fix.attributeFix);
			Assert.Equal(c.amount, fix.fixAmountNeeded);
			Assert.Equal(1, fix.fixesNeeded);
			// The fix holds the requirement's own attributes object, not an equal copy.
			Assert.Same(c.min, fix.minAttributes);
		}
	}

	[Fact]
	public void TheLastFailingAttributeIsReportedAndTheOthersCounted() {
		// Three attributes fail. Power is checked last, so it is the one named, and the other two
		// are counted as "2 more".
		GunAttributes min = GunAttributes.MinPower(60).WithLoudness(30).WithRecoil(8);
		EquipmentStatus s = new EquipmentStatus(Req(false, min), sniper, null, 1);
		Expect(s, false, true, false, EquipmentFixType.WrongAttributes, "Power 60 needed & 2 more");
		Assert.Equal(WeaponAttributeFix.Power, s.GetFix().attributeFix);
		Assert.Equal(3, s.GetFix().fixesNeeded);
		// On an optional requirement the same shortfall only recommends a fix.
		s = new EquipmentStatus(Req(true, min), sniper, null, 1);
		Expect(s, true, false, true, EquipmentFixType.WrongAttributes, "Power 60 needed & 2 more");
	}

	[Fact]
	public void AttributesAreTheOnesWithBoughtUpgrades() {
		Make<GameStateManager>();
		// GameStateManager must exist for AddUpgrade. Buying Ammo_1 lifts the sniper so that a
		// power minimum of 53 passes and 54 fails.
		GameStateManager.instance.AddUpgrade(sniper, sniper.GetAllAvailableUpgrades().Find(u => u.GetUpgradeID() == "Ammo_1"));
		Expect(new EquipmentStatus(Req(false, GunAttributes.MinPower(53)), sniper, null, 1), true, false, false, default(EquipmentFixType), "Ready To Play!");
		Expect(new EquipmentStatus(Req(false, GunAttributes.MinPower(54)), sniper, null, 1), false, true, false, EquipmentFixType.WrongAttributes, "Power 54 needed");
	}

	[Fact]
	public void OneGunRuleComesBeforeTheSecondaryZoneAndOnlyRecommends() {
		// Zone 2 would also fail the pistol's zone, yet the one-gun fix is reported, and only as a
		// recommendation.
		EquipmentStatus s = new EquipmentStatus(Req(false, GunAttributes.Base(), WeaponType.Sniper, true), sniper, pistol, 2);
		Expect(s, true, false, true, EquipmentFixType.NoSecondaryGunAllowed, "No secondary gun allowed for this mission");
		Assert.Equal(2, s.GetFix().zoneNeeded);
	}

	[Fact]
	public void SecondaryOutsideTheZoneOnlyRecommends() {
		EquipmentStatus s = new EquipmentStatus(null, sniper, pistol, 2);
		Expect(s, true, false, true, EquipmentFixType.WrongZoneSecondary, "Secondary gun not valid for this zone");
		Assert.Equal(2, s.GetFix().zoneNeeded);
	}

	[Fact]
	public void ReadyWhenEveryCheckPassesWithStatsExactlyAtTheMinimum() {
		// Every attribute equal to its minimum passes, so each comparison accepts equality.
		EquipmentStatus s = new EquipmentStatus(Req(false, GunAttributes.Copy(mid)), sniper, pistol, 1);
		Expect(s, true, false, false, default(EquipmentFixType), "Ready To Play!");
	}
}
