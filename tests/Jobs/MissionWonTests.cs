/*
 * Plays the first mission of the Zone 1 series through the test helpers and checks the result
 * screen's reward, shot count and accuracy. It then follows Next into the series' second mission
 * and wins that one too.
 */
using Xunit;

public class MissionWonTests {

	// Also: the shot counts on the result screen, Next, and a second mission with a fresh
	// ZombieManager.
	[Fact]
	public void KillingAllWinsThenNextPlaysTheSeriesNextMission() {
		string reward = MissionPlay.Start("Zone1Series");
		Assert.Equal("Kill The Zombie", Play.Shown("instructionsLabel"));
		int shots = MissionPlay.KillAll();
		Assert.Equal("Mission | Complete", MissionPlay.Result());
		Assert.Equal(reward, Play.Shown("cashRewardLabel"));
		Assert.Equal("" + shots, Play.Shown("shotsTakenLabel"));
		Assert.Equal("100.00 %", Play.Shown("accuracyLabel"));
		// The status bar is read only after a one-second wait, by which time the reward has been
		// added to the cash shown.
		Play.Do("wait 1");
		Assert.Equal(reward, Play.Shown("StatusBar/cashLabel"));

		Play.Do("click nextButton", "wait 1");
		Assert.Equal("Zone 1 Series 2/15", Play.Shown("Zone1/rightSidePanel/infoHeading"));
		MissionPlay.Begin();
		Assert.Equal("Kill All 2 Zombies", Play.Shown("instructionsLabel"));
		MissionPlay.KillAll();
		Assert.Equal("Mission | Complete", MissionPlay.Result());
	}
}
