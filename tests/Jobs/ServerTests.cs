/*
 * Runs the game against a GameServer on a free loopback port that serves a temporary folder, then
 * checks what the game takes from it. The checks cover the server clock for stamina, news
 * announcements and sales, a balance file paid into the account, the zone download, and play with
 * the server stopped. TestServer fills the folder and starts the server; WaitFor steps the engine
 * with real sleeps until the condition awaited holds.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's server stand-in on a free port of this machine, serving a data folder of the test's own.
public sealed class TestServer : IDisposable {
	/// <summary>
	/// The sale test finds only s1 applied: gold_medium keeps 140 Gold, not s2's 900.
	/// </summary>
	public const string News = "{\"sales\": ["
		+ "{\"saleID\": \"s1\", \"platform\": \"GooglePlay\", \"itemID\": \"gold_small\", \"newVal\": 150},"
		+ "{\"saleID\": \"s2\", \"platform\": \"Amazon\", \"itemID\": \"gold_medium\", \"newVal\": 900}],"
		+ "\"announcements\": [{\"announcementID\": \"a1\", \"headerText\": \"Welcome!\", \"messageText\": \"Gold is on sale.\", \"platform\": \"All\", \"button\": \"coinstore\"}]}";

	public readonly string url;
	public readonly GameServer game;
	/// <summary>
	/// A new GUID names the folder, so each TestServer has its own files.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "zs-server-" + Guid.NewGuid().ToString("N"));

	public TestServer(string news = "{}") {
		// The folder is given news.json, a zeroed balance.json and zones.unity3d from the test
		// output's data folder before the server starts.
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "news.json"), news);
		balance = "{\"cash\": 0, \"gold\": 0}";
		File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "zones.unity3d"), Path.Combine(dir, "zones.unity3d"));
		// Port 0 makes the system choose a free port. The listener is stopped at once so
		// GameServer can bind that number.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		url = "http://127.0.0.1:" + port;
		game = new GameServer(port, dir);
		game.Start();
	}

	/// <summary>
	/// Reads and writes balance.json directly, so a test can set the payout and later see it back
	/// at zero.
	/// </summary>
	public string balance {
		get { return File.ReadAllText(Path.Combine(dir, "balance.json")); }
		set { File.WriteAllText(Path.Combine(dir, "balance.json"), value); }
	}

	public void Dispose() {
		game.Stop();
	}

	// Runs frames, giving the server real time to answer, until done holds.
	public static void WaitFor(Func<bool> done) {
		// Up to 1000 rounds of a 10 ms sleep plus one engine step. If done still fails after that,
		// the final assertion fails the test.
		for (int i = 0; i < 1000 && !done(); i++) {
			Thread.Sleep(10);
			EngineLoop.Step();
		}
		Assert.True(done());
	}
}

public class ServerTests {

	[Fact]
	public void TheStaminaClockIsTheServers() {
		using (TestServer server = new TestServer()) {
			Play.NewGame(server.url);
			GameStateManager.instance.DeductStamina(10f);
			// The server's clock is 24.5 minutes ahead: 4.9 points have come back.
			server.game.clockOffset = TimeSpan.FromMinutes(24.5);
			Play.Restart();
			// timeDifference is the local clock minus the server's, so a server 24.5 minutes ahead
			// drives it toward -24.5.
			TestServer.WaitFor(() => MenuDirector.instance.timeDifference.TotalMinutes < -24);
			Play.Do("click playButton", "wait 1");
			Assert.Equal("0.49", Play.Shown("staminaSlider"));
		}
	}

	[Fact]
	public void AnAnnouncementShowsOnceAndItsStoreButtonOpensTheCoinStore() {
		using (TestServer server = new TestServer(TestServer.News)) {
			Play.NewGame(server.url);
			Menu.FinishTutorial();
			Play.Restart();
			TestServer.WaitFor(() => ModalWindow.instance.IsDisplayed());
			Assert.Equal("Welcome!", Play.Shown("modalRoot/heading"));
			Assert.Equal("Store", Play.Shown("button2GO/button2label"));
			Play.Do("click button2GO", "wait 1");
			Assert.Equal("Pouch of Gold", Play.Shown("gold_small/nameLabel"));

			// Waiting for gold_small's sale price proves the news was loaded again before the
			// check that the announcement already seen stays hidden.
			Play.Restart();
			TestServer.WaitFor(() => CoinStore.instance.items[0].GetActualNumCoins() == 150);
			Assert.False(ModalWindow.instance.IsDisplayed());
		}
	}

	// Also: the best offer for a shortfall is the cheapest pack that covers it, the sale's.
	[Fact]
	public void ASaleInTheNewsRaisesAPacksCoins() {
		using (TestServer server = new TestServer(TestServer.News)) {
			Play.NewGame(server.url);
			Play.Do("click playButton", "wait 1", "click Lobby/moneyStoreButton", "wait 1");
			TestServer.WaitFor(() => Play.Shown("gold_small/quantCostLabel").Contains("Sale!"));
			Assert.Equal("[00FF00]Sale! 150 Gold[-] | $0.99", Play.Shown("gold_small/quantCostLabel"));
			Assert.Equal("140 Gold | $4.99", Play.Shown("gold_medium/quantCostLabel"));

			// Menu.Give's first amount is gold. Twenty gold leaves the Punisher 5 short.
			Menu.Give(20, 0);
			Play.Do("click backButton", "wait 1", "click weaponsShopButton", "wait 1", "click Weapons/grid/Punisher", "click BuyButtonDouble(Clone)/goldRoot");
			Assert.StartsWith("You are short 5 Gold.", Play.Shown("modalRoot/message"));
			Play.Do("click button1GO", "wait 1");
			Assert.Equal("Best offer", Play.Shown("goldRoot/gold_small/offerHighlight/label"));
		}
	}

	[Fact]
	public void GoldInTheBalanceFileReachesThePlayerWithoutExperience() {
		using (TestServer server = new TestServer()) {
			server.balance = "{\"cash\": 40, \"gold\": 7}";
			Play.NewGame(server.url);
			Play.Do("click playButton");
			TestServer.WaitFor(() => Play.Shown("cashLabel") == "40");
			Assert.Equal("7", Play.Shown("goldLabel"));
			// 40 cash through ExperienceManager would make 4000 points, far beyond level 2's 200,
			// so this payout adds no experience.
			Assert.Equal("[FFFF00]Novice[-] | Exp LV 1", Play.Shown("experienceLabel"));
			TestServer.WaitFor(() => server.balance.Trim() == "{\"cash\": 0, \"gold\": 0}");
		}
	}

	[Fact]
	public void TheExtraZonesDownloadUnblocksZones2And3() {
		using (TestServer server = new TestServer()) {
			Play.NewGame(server.url);
			Menu.FinishTutorial();
			GameStateManager.instance.SetPrimaryWeapon(Menu.Own("RangerSniper"));
			Play.Do("click playButton", "click Lobby/playButton", "wait 1");
			// With the RangerSniper the Zone 2 equipment is ready, so only the download blocker
			// keeps Play hidden.
			Assert.Equal("Ready To Play!", Play.Shown("Zone2/rightSidePanel/equipmentStatus"));
			Assert.Equal("Zone 2 must be downloaded first", Play.Shown("Zone2/blocker/blockerLabel"));
			Assert.Null(Play.Shown("Zone2/rightSidePanel/playButton/label"));

			Play.Do("click Zone2/blocker/downloadButton");
			TestServer.WaitFor(() => Play.Shown("Zone2/blocker/blockerLabel") == null);
			// One download clears the Zone 3 blocker as well.
			Assert.Null(Play.Shown("Zone3/blocker/blockerLabel"));
			Assert.Equal("Play", Play.Shown("Zone2/rightSidePanel/playButton/label"));
		}
	}

	[Fact]
	public void WithTheServerStoppedTheGameStillRuns() {
		TestServer server = new TestServer();
		Play.NewGame(server.url);
		Menu.FinishTutorial();
		// Stopping the server before the restart means the restarted game finds nothing to talk
		// to.
		server.Dispose();
		Play.Restart();
		Play.Do("click playButton", "click Lobby/playButton", "wait 1", "click Zone2/blocker/downloadButton");
		TestServer.WaitFor(() => ModalWindow.instance.IsDisplayed());
		// The failed download shows an error modal, leaves Zone 2 blocked and keeps Zone 1
		// playable.
		Assert.Equal("Couldn't download. Try again later.", Play.Shown("modalRoot/message"));
		Assert.Equal("Zone 2 must be downloaded first", Play.Shown("Zone2/blocker/blockerLabel"));
		Assert.Equal("Ready To Play!", Play.Shown("Zone1/rightSidePanel/equipmentStatus"));
	}
}
