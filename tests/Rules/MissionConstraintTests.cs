using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Rules;

// ZombieManager judges a mission's constraints every frame: it ends the mission on the first failure,
// or as won once every constraint is met. The zombies here are Easiest ones, which stand still.
public class MissionConstraintTests : MissionTest {
	void Start(int numZombies, params MissionConstraint[] constraints) {
		StartMission(ZombieDifficulty.Easiest, numZombies, new List<MissionConstraint>(constraints));
	}

	[Fact]
	public void KillAllGoesOnWhileAnyZombieLives() {
		StartMission(ZombieDifficulty.Easiest, 2);
		Kill(Zombies()[0]);
		EngineLoop.RunSeconds(0.5f);
		Assert.False(Over());
		Kill(Zombies()[0]);
		EngineLoop.RunSeconds(0.5f);
		Assert.True(Won());
	}

	[Fact]
	public void AKillCountIsMetWhileOthersLive() {
		Start(3, MissionConstraint.KillNumZoms(2));
		Kill(Zombies()[0]);
		EngineLoop.RunSeconds(0.5f);
		Assert.False(Over());
		Kill(Zombies()[0]);
		EngineLoop.RunSeconds(0.5f);
		Assert.True(Won());
		Assert.Single(Zombies());
	}

	[Fact]
	public void ATimeLimitFailsOnceItsSecondsPass() {
		Start(1, new MissionConstraint(MissionType.KillAll, 0, 0), MissionConstraint.TimeLimit(3));
		RunUntil(2.7f);
		Assert.False(Over());
		RunUntil(3.3f);
		Assert.True(Over());
		Assert.False(Won());
	}

	[Fact]
	public void SurvivalIsWonOnceItsSecondsPass() {
		StartMission(ZombieDifficulty.Easiest, 1, MissionConstraint.Survival(3));
		RunUntil(2.7f);
		Assert.False(Over());
		RunUntil(3.3f);
		Assert.True(Won());
	}

	[Fact]
	public void TheLastAllowedShotHasTwoSecondsToFinishTheJob() {
		for (int killInTime = 0; killInTime < 2; killInTime++) {
			Start(1, new MissionConstraint(MissionType.KillAll, 0, 0), MissionConstraint.AmmoLimit(2));
			InGameWeaponManager.instance.FireCurrentGun(false);
			EngineLoop.RunSeconds(0.5f);
			Assert.False(Over());
			InGameWeaponManager.instance.FireCurrentGun(false);
			EngineLoop.RunSeconds(1.5f);
			Assert.False(Over());
			if (killInTime == 1) Kill(Zombies()[0]);
			EngineLoop.RunSeconds(1f);
			Assert.True(Over());
			Assert.Equal(killInTime == 1, Won());
		}
	}

	[Fact]
	public void OnlyHeadshotsIsWonByHeadshotsAndLostByAnyOtherHit() {
		Start(2, MissionConstraint.OnlyHeadshots());
		Kill(Zombies()[0]);
		EngineLoop.RunSeconds(0.5f);
		Assert.False(Over());
		Kill(Zombies()[0]);
		EngineLoop.RunSeconds(0.5f);
		Assert.True(Won());

		Start(1, MissionConstraint.OnlyHeadshots());
		Shoot(Zombies()[0], Zombies()[0].lFootColl, 1);
		EngineLoop.RunSeconds(0.5f);
		Assert.True(Over());
		Assert.False(Won());
	}

	[Fact]
	public void NoLimbsIsWonWhenEveryLimbHasLostAPart() {
		Start(1, MissionConstraint.NoLimbs());
		Zombie z = Zombies()[0];
		Shoot(z, z.lForearmColl, 100);
		Shoot(z, z.rArmColl, 100);
		Shoot(z, z.lShinColl, 100);
		EngineLoop.RunSeconds(0.5f);
		Assert.False(Over());
		Shoot(z, z.rLegColl, 100);
		EngineLoop.RunSeconds(0.5f);
		Assert.True(Won());
		Assert.Contains(z, Zombies());
	}

	[Fact]
	public void NoHandsIsWonWhenBothArmsHaveLostAPartOrAHand() {
		Start(1, MissionConstraint.NoHands());
		Zombie z = Zombies()[0];
		Shoot(z, z.lHandColl, 100);
		EngineLoop.RunSeconds(0.5f);
		Assert.False(Over());
		Shoot(z, z.rForearmColl, 100);
		EngineLoop.RunSeconds(0.5f);
		Assert.True(Won());
	}
}
