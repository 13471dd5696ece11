/*
 * The coin store screen: Start wires the two tab buttons and passes every item's coinID to
 * Billing.Init. When the prices come back, each priced item gets its cost and the store is marked
 * initialized. ShowView shows the chosen tab's root, hides the other and remembers the tab so
 * Refresh can show it again. GoToOffer and GoToFree open a tab on request. ClickedBuy buys through
 * Billing and credits the coins through GameStateManager, and SetSales applies sale values to
 * items matched by ID.
 */
using UnityEngine;
using System.Collections.Generic;

// The coin store screen: gold and cash packs bought through billing, on two tabs.
public class CoinStore : MonoBehaviour {

	public static CoinStore instance;

	public CoinStoreItem[] items;
	public GameObject goldRoot;
	public GameObject cashRoot;
	public GameObject goldTabButton;
	public GameObject cashTabButton;
	public GameObject offerHighlight;

	/// <summary>
	/// Stays false until Billing's price callback has run; IsStoreInitialized reports it.
	/// </summary>
	bool initialized = false;
	CoinStoreView currView = CoinStoreView.Gold;

	void Awake() {
		instance = this;
	}

	void Start() {
		UIEventListener.Get( goldTabButton ).onClick += ( g ) => { ShowView( CoinStoreView.Gold ); };
		UIEventListener.Get( cashTabButton ).onClick += ( g ) => { ShowView( CoinStoreView.Cash ); };

		string[] productIDs = new string[items.Length];
		for ( int i = 0; i < items.Length; i++ ) {
			productIDs[i] = items[i].coinID;
		}
		Billing.Init( productIDs, ( prices ) => {
			foreach ( CoinStoreItem item in items ) {
				string cost;
				// An item whose coinID got no price is left without Init.
				if ( prices.TryGetValue( item.coinID, out cost ) ) {
					item.Init( cost );
				}
			}
			initialized = true;
			Debug.Log( "Coin store initialized" );
		} );

		// The store is set up at launch (the Lobby asks for it every frame) but shows only when loaded.
		if ( MenuDirector.instance.GetCurrentScreen() != GUIScreen.CoinStore ) {
			// Billing.Init above has already been called, so prices are requested even when the
			// screen starts hidden.
			gameObject.SetActive( false );
		}
	}

	public bool IsStoreInitialized() {
		return initialized;
	}

	public void Refresh() {
		// Hides the highlight that GoToOffer moved onto a pack.
		offerHighlight.SetActive( false );
		ShowView( currView );
	}

	void ShowView( CoinStoreView view ) {
		currView = view;
		goldRoot.SetActive( view == CoinStoreView.Gold );
		cashRoot.SetActive( view == CoinStoreView.Cash );
	}

	/* Shows the tab and highlights the cheapest pack covering val (the packs are listed cheapest first), or the largest one */
	public void GoToOffer( CoinStoreView view, int val ) {
		ShowView( view );
		Currency currency = ( view == CoinStoreView.Cash ) ? Currency.Cash : Currency.Gold;

		CoinStoreItem best = null;
		CoinStoreItem largest = null;
		foreach ( CoinStoreItem item in items ) {
			if ( item.currency != currency ) continue;
			int coins = item.GetActualNumCoins();
			// With gold packs of 100, 500 and 1200 listed in that order, val 300 picks 500 as the
			// first that covers it. With val 2000 no pack covers it, so the largest, 1200, is
			// used.
			if ( largest == null || coins > largest.GetActualNumCoins() ) largest = item;
			if ( coins >= val && best == null ) best = item;
		}
		if ( best == null ) best = largest;

		offerHighlight.transform.parent = best.transform;
		offerHighlight.transform.localPosition = Vector3.zero;
		offerHighlight.SetActive( true );
	}

	/* Free coins come from the Tapjoy offers; their balance is credited by MenuDirector.DoCheckTJBalance */
	public void GoToFree( Currency currency, bool goDirectlyToTJ ) {
		ShowView( ( currency == Currency.Cash ) ? CoinStoreView.Cash : CoinStoreView.Gold );
		if ( goDirectlyToTJ ) {
			MenuDirector.instance.ShowTapjoyOffers( currency );
		}
	}

	CoinStoreItem GetItem( string coinID ) {
		foreach ( CoinStoreItem item in items ) {
			if ( item.coinID == coinID ) return item;
		}
		return null;
	}

	public void ClickedBuy( string coinID ) {
		Debug.Log( "Buying " + coinID );
		Billing.Purchase( coinID, ( productID, paid ) => {
			// The item is looked up by the ID Billing reports; an unknown ID or an unpaid purchase
			// shows the message instead.
			CoinStoreItem item = GetItem( productID );
			if ( paid && item != null ) {
				int coins = item.GetActualNumCoins();
				if ( item.currency == Currency.Cash ) {
					// An expMultiplier of 0 makes ApplyReward add the money only, with no
					// experience.
					GameStateManager.instance.ApplyReward( new MissionReward( 0, coins, 0 ), 0.0f );
				} else {
					GameStateManager.instance.ApplyReward( new MissionReward( coins, 0, 0 ), 0.0f );
				}
				GameStateManager.instance.SaveState();
			} else {
				ModalWindow.instance.ShowMessage( "Purchase not completed", "Your purchase was not completed.", new ModalButton( "OK", () => {} ) );
			}
		} );
	}

	/* platform = empty, all, or a platform specific one */
	public void SetSales( List<SaleVO> sales ) {
		string platform = MenuDirector.instance.GetPlatform().ToString();
		foreach ( SaleVO sale in sales ) {
			// Only "All" and "all" are accepted as any platform; any other name must match the
			// platform's enum name exactly.
			if ( sale.platform == null || sale.platform.Equals( string.Empty ) || sale.platform.Equals( "All" ) || sale.platform.Equals( "all" ) || sale.platform.Equals( platform ) ) {
				CoinStoreItem item = GetItem( sale.itemID );
				if ( item != null ) {
					item.SetSale( sale.newVal );
				}
			}
		}
	}
}
