// Stand-in for the Chartboost ad service: one interstitial can be cached per location and shown
// once; showing it only logs, as there is no ad to display.
using System;
using UnityEngine;

public class CBLocation {
	public static readonly CBLocation Default = new CBLocation("Default");

	readonly string name;

	CBLocation(string name) {
		this.name = name;
	}

	public override string ToString() {
		return name;
	}
}

public static class Chartboost {
	public static event Action<CBLocation> didCacheInterstitialEvent;
	public static event Action<CBLocation> didFailToCacheInterstitialEvent;

	static bool initialized;
	static CBLocation cached;

	public static void init(string amazonAppID, string amazonAppSignature, string iosAppID, string iosAppSignature, bool shouldRequestInterstitialsInFirstSession) {
		initialized = true;
	}

	// Caching before init fails.
	public static void cacheInterstitial(CBLocation location) {
		if (!initialized) {
			if (didFailToCacheInterstitialEvent != null) didFailToCacheInterstitialEvent(location);
			return;
		}
		cached = location;
		if (didCacheInterstitialEvent != null) didCacheInterstitialEvent(location);
	}

	public static bool hasCachedInterstitial(CBLocation location) {
		return cached == location;
	}

	public static void showInterstitial(CBLocation location) {
		if (cached != location) return;
		cached = null;
		Debug.Log("Chartboost: showing interstitial at " + location);
	}
}
