/*
 * Starts missions through MissionTest, with an optional hook on the zombie prefab, and shoots
 * body-part colliders directly to see when parts sever and zombies die. DieDamage sets the Easiest
 * variation's die damage to 0.53 so the thresholds are exact. Shoot's last argument is the power,
 * so 4 deals 0.04.
 */
using UnityEngine;
using Xunit;

namespace Rules;

// Damage per hit is the gun's power / 100; the head kills at the zombie's die damage and severs at 1
// (at the die damage where that is higher);
// limbs sever at a share of the die damage: upper arm 0.6, forearm 0.4, hand 0.2, thigh 0.8, shin
// 0.5, foot 0.25.
public class ZombieDamageTests : MissionTest {
	static void DieDamage(Zombie prefab) {
		prefab.variations[(int)ZombieDifficulty.Easiest].dieDamage = 0.53f;
	}

	[Fact]
	public void LimbsSeverAtTheirShareOfTheDieDamage() {
		StartMission(ZombieDifficulty.Easiest, 1, null, DieDamage);
		Zombie z = Zombies()[0];
		// 0.04 a hit against thresholds of 0.106, 0.212, 0.318, 0.1325, 0.265 and 0.424.
		var cases = new (Collider part, BodyPart name, int hits)[] {
			(z.lHandColl, BodyPart.LeftHand, 3), (z.lForearmColl, BodyPart.LeftForearm, 6), (z.lArmColl, BodyPart.LeftArm, 8),
			(z.rHandColl, BodyPart.RightHand, 3), (z.rForearmColl, BodyPart.RightForearm, 6), (z.rArmColl, BodyPart.RightArm, 8),
			(z.lFootColl, BodyPart.LeftFoot, 4), (z.lShinColl, BodyPart.LeftShin, 7), (z.lLegColl, BodyPart.LeftLeg, 11),
			(z.rFootColl, BodyPart.RightFoot, 4), (z.rShinColl, BodyPart.RightShin, 7), (z.rLegColl, BodyPart.RightLeg, 11),
		};
		foreach (var c in cases) {
			// One hit short of its count leaves the part attached, and the next hit severs it. For
			// the hand, 2 × 0.04 = 0.08 is under 0.106 and 0.12 is over it.
			for (int i = 1; i < c.hits; i++) Shoot(z, c.part, 4);
			Assert.False(z.IsBodyPartSevered(c.name), c.name + " after " + (c.hits - 1));
			Shoot(z, c.part, 4);
			Assert.True(z.IsBodyPartSevered(c.name), c.name + " after " + c.hits);
		}
		// After all twelve limbs are severed, the zombie is still alive.
		Assert.Contains(z, Zombies());
	}

	[Fact]
	public void TheHeadKillsAtTheDieDamageButSeversOnlyFromOneAndNeverBeforeItKills() {
		StartMission(ZombieDifficulty.Easiest, 2, null, DieDamage);
		Zombie a = Zombies()[0], b = Zombies()[1];
		// Thirteen hits make 0.52, under 0.53. The fourteenth reaches 0.56 and kills, but that is
		// under 1, so the head stays on. b's single 1.00 hit kills it and severs the head.
		for (int i = 0; i < 13; i++) Shoot(a, a.headColl, 4);
		Assert.Contains(a, Zombies());
		Assert.NotNull(a.GetDamageBar());
		Shoot(a, a.headColl, 4);
		Assert.DoesNotContain(a, Zombies());
		Assert.False(a.IsBodyPartSevered(BodyPart.Head));
		Shoot(b, b.headColl, 100);
		Assert.DoesNotContain(b, Zombies());
		Assert.True(b.IsBodyPartSevered(BodyPart.Head));

		// Here the sever point is the die damage of 1.5. A 1.2 hit does neither; adding 0.4
		// reaches 1.6 and does both.
		StartMission(ZombieDifficulty.Easiest, 1, null, p => p.variations[(int)ZombieDifficulty.Easiest].dieDamage = 1.5f);
		Zombie c = Zombies()[0];
		Shoot(c, c.headColl, 120);
		Assert.Contains(c, Zombies());
		Assert.False(c.IsBodyPartSevered(BodyPart.Head));
		Shoot(c, c.headColl, 40);
		Assert.DoesNotContain(c, Zombies());
		Assert.True(c.IsBodyPartSevered(BodyPart.Head));
	}

	[Fact]
	public void TheTorsoAndUnseverablePartsNeverSever() {
		StartMission(ZombieDifficulty.Easiest, 1, null, p => p.unseverables = new Collider[] { p.lHandColl });
		Zombie z = Zombies()[0];
		for (int i = 0; i < 3; i++) {
			// Each 1000-power hit deals 10, far past any threshold, yet nothing severs and the
			// zombie lives.
			Shoot(z, z.torsoColl, 1000);
			Shoot(z, z.lHandColl, 1000);
		}
		Assert.False(z.IsBodyPartSevered(BodyPart.Torso));
		Assert.False(z.IsBodyPartSevered(BodyPart.LeftHand));
		Assert.Contains(z, Zombies());
	}

	[Fact]
	public void DieDamageFallsInItsDifficultysBand() {
		StartMission(ZombieDifficulty.Easiest, 2);
		var bands = new (ZombieDifficulty d, float min, float max)[] {
			(ZombieDifficulty.Intro, 0.4f, 0.4999f), (ZombieDifficulty.Easy, 0.51f, 0.75f), (ZombieDifficulty.Medium, 0.75f, 1.21f),
			(ZombieDifficulty.Hard, 1.1f, 1.4f), (ZombieDifficulty.VeryHard, 1.6f, 2f),
		};
		// The mission's own zombies all report a dead-head damage of 1.
		foreach (Zombie z in Zombies()) Assert.Equal(1f, z.GetDeadHeadDamage());
		foreach (var b in bands) {
			ZombieManager.instance.PopulateWithZombies(b.d, 2, Vector3.zero, 0, 125);
			foreach (Zombie z in Zombies()) {
				// Only zombies of this band's difficulty are checked, since earlier bands' zombies
				// stay in the list.
				if (z.GetDifficulty() == b.d) Assert.InRange(z.GetDeadHeadDamage(), b.min, b.max);
			}
		}
		// Two from the mission plus two for each of five bands: 2 + 5 × 2 = 12.
		Assert.Equal(12, Zombies().Count);
	}
}
