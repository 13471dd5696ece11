using Xunit;

public class MissionLostTests {

	// Also: Restart after the failure plays the mission again.
	[Fact]
	public void TheClockRunningOutFails() {
		MissionPlay.Start("Timed");
		Assert.Matches("^0:(40|3[5-9])$", Play.Shown("timeLeftLabel"));
		Play.Do("wait 20");
		Assert.Matches("^0:(20|1[5-9])$", Play.Shown("timeLeftLabel"));
		Assert.True(MissionPlay.InMission());
		Play.Do("wait 20.5");
		Assert.Equal("Mission | Failed", MissionPlay.Result());
		Play.Do("click restartButton");
		MissionPlay.Enter();
		Assert.Matches("^0:(40|3[5-9])$", Play.Shown("timeLeftLabel"));
		Assert.Contains("zombie 3 ", Play.Do("screen"));
	}

	// A quick handgun spends the ten shots before the zombies it wakes arrive.
	[Fact]
	public void TheLastBulletSpentFails() {
		MissionPlay.Start("Zone1Series", 10, () => {
			GameStateManager.instance.SetPrimaryWeapon(Menu.Own("Punisher"));
		});
		for (int shots = 0; shots < 10; shots++) {
			Assert.True(MissionPlay.InMission());
			Assert.True(MissionPlay.Shoot("Spine", MissionPlay.Nearest()));
		}
		Play.Do("wait 1");
		Assert.True(MissionPlay.InMission());
		Assert.Equal("Mission | Failed", MissionPlay.Result());
		Assert.Equal("10", Play.Shown("shotsTakenLabel"));
	}

	[Fact]
	public void ABodyShotOnAHeadshotsMissionFails() {
		MissionPlay.Start("Heads");
		Assert.Equal("Kill All 2 Zombies | [FF0000]Only Headshots[-]", Play.Shown("instructionsLabel"));
		Assert.True(MissionPlay.Shoot("Spine"));
		Assert.Equal("Mission | Failed", MissionPlay.Result());
	}

	// Also: a limb shot severs the limb and leaves the zombie alive.
	[Fact]
	public void AKillOnANoLimbsMissionFails() {
		MissionPlay.Start("Limbs");
		Assert.Equal("Remove All Limbs - [FF0000]Do Not Kill[-]", Play.Shown("instructionsLabel"));
		// The arm on the far side may be hidden behind the body.
		string arm = "LeftForeArm";
		if (!MissionPlay.Shoot(arm)) {
			arm = "RightForeArm";
			Assert.True(MissionPlay.Shoot(arm));
		}
		Play.Do("wait 1");
		string shown = Play.Do("screen");
		Assert.DoesNotContain(" " + arm + " ", shown);
		Assert.Contains(" Head ", shown);
		Assert.True(MissionPlay.InMission());
		MissionPlay.KillAll();
		Assert.Equal("Mission | Failed", MissionPlay.Result());
	}
}
