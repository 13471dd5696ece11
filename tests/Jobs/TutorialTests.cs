/*
 * Plays the tutorial from a new game. Each input moves the heading on from Look to Move, Scope and
 * Zoom; a hand shot teaches that only head shots kill; and winning pays 50 cash and level 8
 * experience.
 */
using Xunit;

public class TutorialTests {

	[Fact]
	public void TheTutorialIsPlayedStepByStepToItsReward() {
		Play.NewGame();
		Play.Do("click playButton", "click Lobby/playButton", "wait 1", "click Zone1/rightSidePanel/playButton", "wait 3");
		Assert.Equal("Look", Play.Shown("tutHeading"));
		Play.Do("drag lookAroundButton 1 0", "wait 0.5");
		Assert.Equal("Move", Play.Shown("tutHeading"));
		Play.Do("press moveRightButton", "wait 0.3", "release moveRightButton");
		Assert.Equal("Scope", Play.Shown("tutHeading"));
		Play.Do("click scopeButton", "wait 0.5");
		Assert.Equal("Zoom", Play.Shown("tutHeading"));
		Assert.Equal("2.0X", Play.Shown("zoomAmountLabel"));
		// Dragging the pressed zoom button up by 100 raises the zoom from 2.0X to 4.5X.
		Play.Do("press zoomButton", "drag zoomButton 0 100", "release zoomButton", "wait 0.5");
		Assert.Equal("4.5X", Play.Shown("zoomAmountLabel"));
		Assert.Equal("Aim and Shoot his hand off!", Play.Shown("tutLabel"));

		Assert.True(MissionPlay.Shoot("RightHand"));
		Play.Do("wait 0.1");
		Assert.Equal("Only Headshots kill zombies", Play.Shown("tutLabel"));
		// The severed hand no longer appears in the screen text.
		Assert.DoesNotContain(" RightHand ", Play.Do("screen"));
		MissionPlay.KillAll();

		Assert.Equal("Mission | Complete", MissionPlay.Result());
		Assert.Equal("50", Play.Shown("cashRewardLabel"));
		Play.Do("wait 1");
		Assert.Equal("50", Play.Shown("StatusBar/cashLabel"));
		Assert.Equal("[FFFF00]Dark Heart[-] | Exp LV 8", Play.Shown("experienceLabel"));
		Play.Do("click backButton", "wait 1", "click Lobby/playButton", "wait 1");
		Assert.Equal("Zone 1 Series", Play.Shown("Zone1/grid/Zone1Series/heading"));
	}
}
