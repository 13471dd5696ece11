/*
 * Runs the Survive! mission twice. Once the player is armed well enough to kill every zombie, and
 * the mission must end Complete. Once nothing is set up, and zombies reaching the player must fail
 * it before the clock runs out.
 */
using Xunit;

public class MissionSurvivalTests {

	// Five zombies charge at once; a Ranger with its ammo, barrel and stock upgrades stops them.
	[Fact]
	public void OutlastingTheClockWins() {
		MissionPlay.Start("Survive!", 0, () => {
			GameStateManager.instance.SetPrimaryWeapon(Menu.Own("RangerSniper"));
			Gun ranger = WeaponsManager.instance.GetGunForID("RangerSniper");
			foreach (GunUpgrade u in ranger.GetAllAvailableUpgrades()) {
				if (u.category == GunUpgradeCategory.Ammo || u.category == GunUpgradeCategory.Barrel || u.category == GunUpgradeCategory.Stock) {
					GameStateManager.instance.AddUpgrade(ranger, u);
				}
			}
		});
		Assert.Equal("Just Survive!", Play.Shown("instructionsLabel"));
		MissionPlay.KillAll();
		Assert.True(MissionPlay.InMission());
		Assert.Equal("Mission | Complete", MissionPlay.Result());
	}

	[Fact]
	public void ZombiesThatReachThePlayerHurtUntilItFails() {
		MissionPlay.Start("Survive!");
		UISprite hurt = Commands.Find("hurtOverlay").GetComponent<UISprite>();
		// Waits in half-second steps, up to 40 of them or 20 seconds in all, for the hurt overlay
		// to show.
		for (int i = 0; i < 40 && hurt.alpha == 0f; i++) {
			Play.Do("wait 0.5");
		}
		Assert.True(hurt.alpha > 0f);
		Assert.True(MissionPlay.InMission());
		Assert.Equal("Mission | Failed", MissionPlay.Result());
		// The timer is not at 0:00, so the failure came from damage and not from time.
		Assert.NotEqual("0:00", Play.Shown("timeLeftLabel"));
	}
}
