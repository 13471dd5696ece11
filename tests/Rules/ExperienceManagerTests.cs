/*
 * Checks ExperienceManager's level thresholds, rank names, progress to the next level and currency
 * conversion. A GameStateManager is made first because the points are kept there.
 */
using UnityEngine;
using Xunit;

namespace Rules;

public class ExperienceManagerTests : RuleTest {
	readonly ExperienceManager exp;

	public ExperienceManagerTests() {
		Make<GameStateManager>();
		exp = Make<ExperienceManager>();
	}

	[Fact]
	public void ALevelStartsExactlyAtItsThreshold() {
		var cases = new (int points, int level)[] {
			(-5, 1), (0, 1), (199, 1), (200, 2), (450, 3), (799, 3), (800, 4), (24999, 9), (25000, 10),
			(19999999, 29), (20000000, 30), (int.MaxValue, 30),
		};
		foreach (var c in cases) Assert.Equal(c.level, exp.PointsToLevel(c.points));
	}

	[Fact]
	public void NamesFollowTheLevels() {
		Assert.Equal("Novice", exp.PointsToName(199));
		Assert.Equal("Zombie Killer", exp.PointsToName(200));
		Assert.Equal("Zombie's Bane", exp.GetNameForLevel(5));
		Assert.Equal("God of Zombies", exp.PointsToName(20000000));
		Assert.Equal(string.Empty, exp.GetNameForLevel(31));
	}

	[Fact]
	public void ProgressIsMeasuredFromTheCurrentLevelToTheNext() {
		GameStateManager.instance.AddExperience(600);
		Assert.Equal(3, exp.GetExperienceLevel());
		Assert.Equal("Zombie Slayer", exp.GetNameForCurrentLevel());
		// Level 3 spans 400 to 800, so 600 points give (600 - 400) / 400 = 0.5 with 200 points
		// left.
		Assert.Equal(0.5f, exp.GetPercentToNextLevel());
		Assert.Equal(200, exp.GetPointsToNextLevel());
		// Nothing is left to earn at the top rank.
		GameStateManager.instance.AddExperience(20000000);
		Assert.Equal(0, exp.GetPointsToNextLevel());
	}

	[Fact]
	public void CashIsWorthAHundredPointsAndGoldFiveAndNothingIsIgnored() {
		// Each cash unit counts 100 points (3 gives 300) and each gold unit 5 (7 gives 35, 335 in
		// all). Zero gold and negative points add nothing.
		exp.AddExperiencePoints(Currency.Cash, 3);
		Assert.Equal(300, GameStateManager.instance.GetNumExpPts());
		exp.AddExperiencePoints(Currency.Gold, 7);
		Assert.Equal(335, GameStateManager.instance.GetNumExpPts());
		exp.AddExperiencePoints(Currency.Gold, 0);
		exp.AddExperiencePoints(-50);
		Assert.Equal(335, GameStateManager.instance.GetNumExpPts());
	}
}
