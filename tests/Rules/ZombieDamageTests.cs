using UnityEngine;
using Xunit;

namespace Rules;

// Damage per hit is the gun's power / 100; the head kills at the zombie's die damage and severs at 1;
// limbs sever at a share of the die damage: upper arm 0.6, forearm 0.4, hand 0.2, thigh 0.8, shin
// 0.5, foot 0.25.
public class ZombieDamageTests : MissionTest {
	static void HalfDieDamage(Zombie prefab) {
		prefab.variations[(int)ZombieDifficulty.Easiest].dieDamage = 0.5f;
	}

	[Fact]
	public void LimbsSeverAtTheirShareOfTheDieDamage() {
		StartMission(ZombieDifficulty.Easiest, 1, null, HalfDieDamage);
		Zombie z = Zombies()[0];
		// 0.07 a hit against thresholds of 0.1, 0.2, 0.3, 0.125, 0.25 and 0.4.
		var cases = new (Collider part, BodyPart name, int hits)[] {
			(z.lHandColl, BodyPart.LeftHand, 2), (z.lForearmColl, BodyPart.LeftForearm, 3), (z.lArmColl, BodyPart.LeftArm, 5),
			(z.rFootColl, BodyPart.RightFoot, 2), (z.rShinColl, BodyPart.RightShin, 4), (z.rLegColl, BodyPart.RightLeg, 6),
		};
		foreach (var c in cases) {
			for (int i = 1; i < c.hits; i++) Shoot(z, c.part, 7);
			Assert.False(z.IsBodyPartSevered(c.name), c.name + " after " + (c.hits - 1));
			Shoot(z, c.part, 7);
			Assert.True(z.IsBodyPartSevered(c.name), c.name + " after " + c.hits);
		}
		Assert.Contains(z, Zombies());
	}

	[Fact]
	public void TheHeadKillsAtTheDieDamageButSeversOnlyFromOne() {
		StartMission(ZombieDifficulty.Easiest, 2, null, HalfDieDamage);
		Zombie a = Zombies()[0], b = Zombies()[1];
		for (int i = 0; i < 7; i++) Shoot(a, a.headColl, 7);
		Assert.Contains(a, Zombies());
		Assert.NotNull(a.GetDamageBar());
		Shoot(a, a.headColl, 7);
		Assert.DoesNotContain(a, Zombies());
		Assert.False(a.IsBodyPartSevered(BodyPart.Head));
		Shoot(b, b.headColl, 100);
		Assert.DoesNotContain(b, Zombies());
		Assert.True(b.IsBodyPartSevered(BodyPart.Head));
	}

	[Fact]
	public void TheTorsoAndUnseverablePartsNeverSever() {
		StartMission(ZombieDifficulty.Easiest, 1, null, p => p.unseverables = new Collider[] { p.lHandColl });
		Zombie z = Zombies()[0];
		for (int i = 0; i < 3; i++) {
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
		foreach (Zombie z in Zombies()) Assert.Equal(1f, z.GetDeadHeadDamage());
		foreach (var b in bands) {
			ZombieManager.instance.PopulateWithZombies(b.d, 2, Vector3.zero, 0, 125);
			foreach (Zombie z in Zombies()) {
				if (z.GetDifficulty() == b.d) Assert.InRange(z.GetDeadHeadDamage(), b.min, b.max);
			}
		}
		Assert.Equal(12, Zombies().Count);
	}
}
