/*
 * Checks how a mission's difficulty and zombie count set its difficulty mix. Each test calls
 * StartMission, then counts the Zombies() list by difficulty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Rules;

// How many zombies of each difficulty a mission spawns.
public class ZombieMixTests : MissionTest {
	int Count(ZombieDifficulty d) {
		// Counts only zombies from the latest StartMission whose difficulty equals d.
		return Zombies().Count(z => z.GetDifficulty() == d);
	}

	[Fact]
	public void LargerMissionsMixInZombiesOneAndTwoStepsEasier() {
		StartMission(ZombieDifficulty.Hard, 8);
		Assert.InRange(Count(ZombieDifficulty.Hard), 3, 8);
		// All 8 must be Hard, Medium or Intro, so no other difficulty appears.
		Assert.Equal(8, Count(ZombieDifficulty.Hard) + Count(ZombieDifficulty.Medium) + Count(ZombieDifficulty.Intro));
		// With this seed both easier kinds turn up.
		Assert.True(Count(ZombieDifficulty.Medium) > 0 && Count(ZombieDifficulty.Intro) > 0);
	}

	[Fact]
	public void ThreeToFiveZombiesMixInOnlyOneStepEasier() {
		StartMission(ZombieDifficulty.Medium, 5);
		Assert.InRange(Count(ZombieDifficulty.Medium), 2, 4);
		// Intro fills the rest: 3 Medium leaves 2 Intro.
		Assert.Equal(5 - Count(ZombieDifficulty.Medium), Count(ZombieDifficulty.Intro));
	}

	[Fact]
	public void EasyMissionsAndPairsStayAtTheirDifficulty() {
		foreach (var c in new (ZombieDifficulty d, int n)[] { (ZombieDifficulty.Easiest, 6), (ZombieDifficulty.Easy, 6), (ZombieDifficulty.VeryHard, 2) }) {
			StartMission(c.d, c.n);
			Assert.Equal(c.n, Count(c.d));
			// Also checks the total, so no other difficulty slips in.
			Assert.Equal(c.n, Zombies().Count);
		}
	}
}
