/*
 * Drives Zone 1 series missions with clicks, drags and waits, and checks what the player sees. The
 * tests cover scoping, a magazine emptying into a reload, the bullet camera, night vision's timer,
 * the weapon swap, trees facing the player and the clearing of bodies out of view.
 * MissionPlay.Start can take a setup action on the game state, run before play begins.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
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
		// Shots one to four each hide the trigger button until the 1.6-second wait ends, and the
		// scope stays at 2.0X throughout.
		for (int shot = 1; shot < 5; shot++) {
			Play.Do("click triggerButton");
			Assert.Null(Commands.Find("triggerButton"));
			Play.Do("wait 1.6");
		}
		Assert.Equal("2.0X", Play.Shown("zoomAmountLabel"));
		// The fifth shot empties the magazine. After 1.6 seconds the trigger is still hidden and
		// the scope has closed, and one more second of reload brings the trigger back.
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
		// Head shots go on until the mission ends or Shoot fires none. seen records whether any
		// screen description had the bullet camera as the centre view.
		while (MissionPlay.InMission() && MissionPlay.Shoot("head")) {
			seen |= Play.Do("screen").Contains("view centre (bulletCamera");
		}
		Assert.Equal("Mission | Complete", MissionPlay.Result());
		Assert.Equal(!off, seen);
	}

	[Fact]
	public void NightVisionRunsOutAfterTheGunsTime() {
		MissionPlay.Start("Zone1Series", 0, () => {
			GameStateManager.instance.SetPrimaryWeapon(Menu.Own("BrowningSniper"));
		});
		// Night vision reads 0.50 after five seconds and 0.00 after 10.5, which fits a ten-second
		// supply for this gun.
		Play.Do("click scopeButton", "wait 0.5", "click nightVisionButton", "wait 5");
		Assert.Contains("night vision): ", Play.Do("screen"));
		Assert.Equal("0.50", Play.Shown("nightVisionProgress"));
		Play.Do("wait 5.5");
		Assert.DoesNotContain("night vision): ", Play.Do("screen"));
		Assert.Equal("0.00", Play.Shown("nightVisionProgress"));
	}

	// Also: each swap plays its sounds without an error.
	[Fact]
	public void TheSwapButtonChangesToTheSecondaryGun() {
		MissionPlay.Start("Zone1Series", 0, () => GameStateManager.instance.SetSecondaryWeapon(Menu.Own("Punisher")));
		Assert.Contains("K98 in hand", Play.Do("screen"));
		// Console.Error is redirected for the two swaps and restored in finally even if an
		// assertion throws, so the test can require that nothing was logged.
		TextWriter err = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try {
			Play.Do("click swapWeaponsButton", "wait 0.5");
			Assert.Contains("Punisher in hand", Play.Do("screen"));
			Play.Do("click swapWeaponsButton", "wait 0.5");
		} finally {
			Console.SetError(err);
		}
		Assert.Contains("K98 in hand", Play.Do("screen"));
		Assert.Equal("", log.ToString());
	}

	// The billboard's back faces the camera.
	[Fact]
	public void TreesTurnToThePlayer() {
		MissionPlay.Start("Zone1Series");
		Transform tree = Commands.Find("Tree").transform;
		Vector3 toPlayer = Director.instance.playerCamera.transform.position - tree.position;
		// Only the horizontal direction to the camera is compared with the tree's back. A dot
		// product above 0.95 is within about 18 degrees.
		Assert.True(Vector3.Dot(new Vector3(toPlayer.x, 0f, toPlayer.z).normalized, -tree.forward) > 0.95f);
	}

	// The second mission starts where the menus' camera stands, and its zombie 2 walks in that
	// camera's view. With the bullet camera off the zombie dies with the shot; the view then turns
	// up, off the body.
	[Fact]
	public void ADeadZombieOutOfViewIsClearedAfterTenSeconds() {
		MissionPlay.Start("Zone1Series", 1, () => GameStateManager.instance.SetIsBulletTimeDisabled(true));
		Func<int> bodies = () => EngineLoop.AllGameObjects().Count(g => g.name == "Zombie(Clone)");
		while (ZombieManager.instance.GetLivingZombies().Count == 2) {
			Assert.True(MissionPlay.Shoot("head", 2));
		}
		float killed = Time.time;
		// One second after the kill the view is dragged up off the body. Frames then run in tenths
		// until 9.5 seconds have passed since the kill.
		Play.Do("wait 1", "drag lookAroundButton 0 240");
		while (Time.time < killed + 9.5f) {
			Play.Do("wait 0.1");
		}
		// Both bodies remain just before ten seconds. At about 11.1 seconds the dead one has gone,
		// while the mission goes on.
		Assert.Equal(2, bodies());
		Play.Do("wait 1.6");
		Assert.Equal(1, bodies());
		Assert.True(MissionPlay.InMission());
	}
}
