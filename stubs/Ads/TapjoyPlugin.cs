// Stand-in for the Tapjoy plugin: the connect request succeeds on the engine's next frame tick
// (so listeners added right after the request hear it); the offer wall is not opened: once
// connected, ShowOffersWithCurrencyID reports the offers view closed at once. A connect request
// is a launch of the game, so it starts the plugin afresh, without the listeners of a game before.
using System;
using UnityEngine;

public enum TapjoyViewType { OffersWebView }

public static class TapjoyPlugin {
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	public static event Action showOffersFailed;
	public static event Action<TapjoyViewType> viewClosed;

	static bool connected;

	public static void RequestTapjoyConnect(string appID, string secretKey) {
		connectCallSucceeded = null;
		connectCallFailed = null;
		showOffersFailed = null;
		viewClosed = null;
		connected = false;
		EngineLoop.onFrame -= Connect;
		EngineLoop.onFrame += Connect;
	}

	static void Connect() {
		EngineLoop.onFrame -= Connect;
		connected = true;
		if (connectCallSucceeded != null) connectCallSucceeded();
	}

	public static void SetUserID(string id) {
	}

	public static void EnableDisplayAdAutoRefresh(bool enable) {
	}

	public static void ShowOffersWithCurrencyID(string currencyID, bool enableCurrencySelector) {
		if (!connected) {
			if (showOffersFailed != null) showOffersFailed();
			return;
		}
		Debug.Log("Tapjoy: offer wall for currency " + currencyID + " (not shown here)");
		if (viewClosed != null) viewClosed(TapjoyViewType.OffersWebView);
	}
}
