using Xunit;

public class PlayTests {

	// Also: the scope button scopes in and out.
	[Fact]
	public void TheShotThatEmptiesTheMagazineClosesTheScopeAndReloads() {
		MissionPlay.Start("Zone1Series");
		Play.Do("click scopeButton", "wait 0.5");
		Assert.Equal("2.0X", Play.Shown("zoomAmountLabel"));
		Play.Do("click scopeButton", "wait 0.5");
		Assert.Null(Play.Shown("zoomAmountLabel"));

		Play.Do("drag lookAroundButton 0 60", "click scopeButton", "wait 0.5");
		for (int shot = 1; shot < 5; shot++) {
			Play.Do("click triggerButton");
			Assert.Null(Commands.Find("triggerButton"));
			Play.Do("wait 1.6");
		}
		Assert.Equal("2.0X", Play.Shown("zoomAmountLabel"));
		Play.Do("click triggerButton", "wait 1.6");
		Assert.Null(Commands.Find("triggerButton"));
		Assert.Null(Play.Shown("zoomAmountLabel"));
		Play.Do("wait 1");
		Assert.NotNull(Commands.Find("triggerButton"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AKillingHeadShotFromAfarPlaysTheBulletCameraUnlessItIsOff(bool off) {
		MissionPlay.Start("Zone1Series", 0, () => GameStateManager.instance.SetIsBulletTimeDisabled(off));
		bool seen = false;
		while (MissionPlay.InMission() && MissionPlay.Shoot("head")) {
			seen |= Play.Do("screen").Contains("view centre (bulletCamera");
		}
		Assert.Equal("Mission | Complete", MissionPlay.Result());
		Assert.Equal(!off, seen);
	}

	[Fact]
	public void NightVisionRunsOutAfterTheGunsTime() {
		MissionPlay.Start("Zone1Series", 0, () => {
			GameStateManager.instance.SetPrimaryWeapon(GameStateManager.instance.AddWeapon(WeaponsManager.instance.GetGunForID("BrowningSniper")));
		});
		Play.Do("click scopeButton", "wait 0.5", "click nightVisionButton", "wait 5");
		Assert.Contains("night vision): ", Play.Do("screen"));
		Assert.Equal("0.50", Play.Shown("nightVisionProgress"));
		Play.Do("wait 5.5");
		Assert.DoesNotContain("night vision): ", Play.Do("screen"));
		Assert.Equal("0.00", Play.Shown("nightVisionProgress"));
	}

	[Fact]
	public void TheSwapButtonChangesToTheSecondaryGun() {
		MissionPlay.Start("Zone1Series", 0, () => {
			GameStateManager.instance.SetSecondaryWeapon(GameStateManager.instance.AddWeapon(WeaponsManager.instance.GetGunForID("Punisher")));
		});
		Assert.Contains("K98 in hand", Play.Do("screen"));
		Play.Do("click swapWeaponsButton", "wait 0.5");
		Assert.Contains("Punisher in hand", Play.Do("screen"));
		Play.Do("click swapWeaponsButton", "wait 0.5");
		Assert.Contains("K98 in hand", Play.Do("screen"));
	}
}
