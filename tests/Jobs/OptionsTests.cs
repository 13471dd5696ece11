/*
 * Sets sensitivity, Y inversion and bullet time on the options screen, then restarts the game.
 * Each choice must come back, with X inversion still off.
 */
using Xunit;

public class OptionsTests {

	[Fact]
	public void OptionsAreBackAfterARestart() {
		Play.NewGame();
		Play.Do("click optionsButton", "drag sensitivitySlider 30 0", "click invertToggleY", "click bulletTimeToggle", "click backButton", "wait 1");
		Play.Restart();
		Play.Do("click optionsButton");
		Assert.Equal("0.80", Play.Shown("sensitivitySlider"));
		Assert.Equal("off", Play.Shown("invertToggleX"));
		Assert.Equal("on", Play.Shown("invertToggleY"));
		Assert.Equal("on", Play.Shown("bulletTimeToggle"));
	}
}
