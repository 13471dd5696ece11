using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Rules;

// ZombieManager judges a mission's constraints every frame: it ends the mission on the first failure,
// or as won once every constraint is met. The zombies here are Easiest ones, which stand still.
// A time limit running out, the last bullet spent, a body shot on a headshots-only mission and a kill
// on a no-limbs mission fail in tests/Jobs/MissionLostTests.cs; survival is won in MissionSurvivalTests.cs.
public class MissionConstraintTests : MissionTest {
	void Start(int numZombies, params MissionConstraint[] constraints) {
		StartMission(ZombieDifficulty.Easiest, numZombies, new List<MissionConstraint>(constraints));
	}

	void KillOneAndGoOn() {
		Kill(Zombies()[0]);
		EngineLoop.RunSeconds(0.5f);
		Assert.False(Over());
	}

	void KillOneAndWin() {
		Kill(Zombies()[0]);
		EngineLoop.RunSeconds(0.5f);
		Assert.True(Won());
	}

	[Fact]
	public void KillAllGoesOnWhileAnyZombieLives() {
		StartMission(ZombieDifficulty.Easiest, 2);
		KillOneAndGoOn();
		KillOneAndWin();
		// Won with no shot taken: the reward's 2 gold and 2 cash earn experience at half, 5 + 100.
		Assert.Equal(105, GameStateManager.instance.GetNumExpPts());
	}

	[Fact]
	public void AKillCountIsMetWhileOthersLive() {
		Start(3, MissionConstraint.KillNumZoms(2));
		KillOneAndGoOn();
		KillOneAndWin();
		Assert.Single(Zombies());
	}

	[Fact]
	public void ATimeLimitIsMetWhileItsSecondsLast() {
		Start(2, new MissionConstraint(MissionType.KillAll, 0, 0), MissionConstraint.TimeLimit(3));
		RunUntil(2f);
		KillOneAndGoOn();
		KillOneAndWin();
	}

	[Fact]
	public void TheLastAllowedShotWinsWhenItKillsWithinTwoSeconds() {
		Start(1, new MissionConstraint(MissionType.KillAll, 0, 0), MissionConstraint.AmmoLimit(2));
		InGameWeaponManager.instance.FireCurrentGun(false);
		InGameWeaponManager.instance.FireCurrentGun(false);
		EngineLoop.RunSeconds(1.5f);
		Assert.False(Over());
		Kill(Zombies()[0]);
		EngineLoop.RunSeconds(1f);
		Assert.True(Won());
	}

	[Fact]
	public void OnlyHeadshotsIsMetByHeadshots() {
		Start(2, MissionConstraint.OnlyHeadshots());
		KillOneAndGoOn();
		KillOneAndWin();
	}

	[Fact]
	public void NoLimbsIsMetWhenEveryLimbHasLostAPart() {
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
	public void NoHandsIsMetWhenBothArmsHaveLostAPartOrAHand() {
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
