using Xunit;

public class StoreTests {

	// Every purchase is unpaid but one a test makes paid.
	[Fact]
	public void ABoughtPacksCoinsLandOnlyWhenItIsPaid() {
		Play.NewGame();
		Play.Do("click playButton", "wait 1", "click Lobby/moneyStoreButton", "wait 1");
		Assert.Equal("Pouch of Gold", Play.Shown("gold_small/nameLabel"));
		Play.Do("click gold_small/buyButton", "wait 1");
		Assert.Equal("Purchase not completed", Play.Shown("modalRoot/heading"));
		Assert.Equal(0, GameStateManager.instance.GetGold());

		Billing.SetPaysForTest(true);
		try {
			Play.Do("click button1GO", "click gold_medium/buyButton", "wait 3");
		} finally {
			Billing.SetPaysForTest(false);
		}
		Assert.Equal("140", Play.Shown("goldLabel"));
	}

	[Fact]
	public void ASmallGoldShortfallsVideosOpenTheGoldTabAndTheOffers() {
		using (TestServer server = new TestServer()) {
			// The check at the start gets a short answer and credits nothing; later checks still run.
			server.balance = "{}";
			Play.NewGame(server.url);
			TestServer.WaitFor(() => !MenuDirector.instance.IsCheckingTJBalance());
			Menu.Give(55, 0);
			Play.Do("click playButton", "click weaponsShopButton", "wait 1", "click Weapons/grid/TacticalSniper", "click BuyButtonSingle(Clone)/buttonRoot");
			Assert.Equal("Videos", Play.Shown("button2GO/button2label"));
			// The offers earn 5 gold; closing them checks the balance.
			server.balance = "{\"cash\": 0, \"gold\": 5}";
			Play.Do("click button2GO", "wait 1");
			Assert.Equal("Pouch of Gold", Play.Shown("goldRoot/gold_small/nameLabel"));
			Assert.Null(Play.Shown("cashRoot/cash_small/nameLabel"));
			TestServer.WaitFor(() => GameStateManager.instance.GetGold() == 60);
		}
	}
}
