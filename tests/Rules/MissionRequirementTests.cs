using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Rules;

public class MissionRequirementTests : RuleTest {
	readonly Dictionary<string, Gun> guns = new Dictionary<string, Gun>();

	// Each reference gun has its own power, so the tests can tell which one a minimum came from.
	public MissionRequirementTests() {
		Add<K98Sniper>("k98Sniper", WeaponType.Sniper);
		Add<RangerSniper>("RangerSniper", WeaponType.Sniper);
		Add<EliminatorSniper>("Eliminator", WeaponType.Sniper);
		Add<SpecialOpsSniper>("SpecialOpsSniper", WeaponType.Sniper);
		Add<Punisher>("Punisher", WeaponType.Handgun);
		Add<Equalizer>("Equalizer", WeaponType.Handgun);
		Add<Retribution>("Retribution", WeaponType.Shotgun);
		Add<Intimidator>("Intimidator", WeaponType.Shotgun);
		Make<WeaponsManager>().guns = new List<Gun>(guns.Values).ToArray();
	}

	void Add<T>(string id, WeaponType type) where T : Gun {
		guns[id] = MakeGun<T>(id, type, new GunAttributes(40.5f + guns.Count, 0.303f, 3.05f, 2.5f, 1.204f, 5, 30, 60, 20), 1);
	}

	static Mission M(int zone, int level, params MissionConstraint[] constraints) {
		return new Mission(zone, level, 1, ZombieDifficulty.Easy, 3, new ZombieSetting("Test", Vector3.zero, 0), new MissionReward(0, 0, 0), "t",
			null, new List<MissionConstraint>(constraints));
	}

	[Fact]
	public void LevelOneTakesTheZonesReferenceGunAsItIs() {
		var cases = new (WeaponType type, int zone, string id)[] {
			(WeaponType.Sniper, 1, "k98Sniper"), (WeaponType.Sniper, 2, "RangerSniper"), (WeaponType.Sniper, 3, "Eliminator"),
			(WeaponType.Sniper, 4, "SpecialOpsSniper"), (WeaponType.Sniper, 0, "SpecialOpsSniper"),
			(WeaponType.Handgun, 1, "Punisher"), (WeaponType.Handgun, 2, "Punisher"), (WeaponType.Handgun, 3, "Equalizer"), (WeaponType.Handgun, 4, "Equalizer"),
			(WeaponType.Shotgun, 1, "Retribution"), (WeaponType.Shotgun, 2, "Retribution"), (WeaponType.Shotgun, 3, "Intimidator"), (WeaponType.Shotgun, 4, "Intimidator"),
		};
		foreach (var c in cases) {
			GunAttributes min = new MissionRequirement(M(c.zone, 1), c.type).minAttributes;
			SameStats(guns[c.id].baseAttributes, min);
			Assert.NotSame(guns[c.id].baseAttributes, min);
		}
		// A weapon kind with no table keeps the worst-case Base.
		SameStats(GunAttributes.Base(), new MissionRequirement(M(1, 5), WeaponType.Rifle).minAttributes);
	}

	[Fact]
	public void PrecisionConstraintsRaiseStabilityByAHundredthEachBelowOne() {
		Mission m = M(1, 1, MissionConstraint.AmmoLimit(5), MissionConstraint.NoHands(), MissionConstraint.NoLimbs(), MissionConstraint.OnlyHeadshots(),
			MissionConstraint.TimeLimit(60), MissionConstraint.KillNumZoms(2), new MissionConstraint(MissionType.KillAll, 0, 0));
		SameStats(guns["k98Sniper"].baseAttributes + GunAttributes.Zero().WithStability(0.04f), new MissionRequirement(m).minAttributes);
		guns["k98Sniper"].baseAttributes.stability = 0.985f;
		Assert.Equal(0.99f, new MissionRequirement(M(1, 1, MissionConstraint.NoHands(), MissionConstraint.NoLimbs())).minAttributes.stability);
	}

	[Fact]
	public void LaterLevelsLerpTowardTheFullyUpgradedGunAndRound() {
		// k98 fully upgraded: power +23, stability +0.12, zoom +5.6, reload -0.52, fire -0.17,
		// capacity +5, loudness -13, recoil -10; night vision is dropped on a level that is not dark.
		SameStats(new GunAttributes(63.5f, 0.42f, 8.6f, 2f, 1.04f, 10, 0, 47, 10), new MissionRequirement(M(1, 36)).minAttributes);
		// Level 18 is 17/35 of the way.
		SameStats(new GunAttributes(51.6f, 0.36f, 5.7f, 2.3f, 1.13f, 7, 0, 54, 16), new MissionRequirement(M(1, 18)).minAttributes);
		// Zones past 3 lerp toward the zone 3 gun (Eliminator, power 42.5 + 23), not their own base gun.
		Assert.Equal(65.5f, new MissionRequirement(M(4, 36)).minAttributes.power);
	}

	[Fact]
	public void NightVisionIsDemandedOnlyFromDarknessOfATenth() {
		Assert.Equal(160f, new MissionRequirement(M(1, 36).WithDarkness(0.1f)).minAttributes.nightVisionTime);
		Assert.Equal(0f, new MissionRequirement(M(1, 36).WithDarkness(0.09f)).minAttributes.nightVisionTime);
		// Level 1 is not lerped, so the reference gun's night vision stays.
		Assert.Equal(30f, new MissionRequirement(M(1, 1)).minAttributes.nightVisionTime);
	}
}
