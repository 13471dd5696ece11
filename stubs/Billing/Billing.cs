// Stand-in for the app store's in-app billing used by the coin store. Answers come on the
// engine's next frame tick. Products are priced from the table below (unknown IDs get no price);
// a purchase is never paid unless a test has called SetPaysForTest(true).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Billing {
	static readonly Dictionary<string, string> priceTable = new Dictionary<string, string> {
		{ "gold_small", "$0.99" }, { "gold_medium", "$4.99" }, { "gold_large", "$9.99" },
		{ "cash_small", "$0.99" }, { "cash_medium", "$4.99" }, { "cash_large", "$9.99" }
	};

	static bool paysForTest;
	static List<Action> pending = new List<Action>();

	public static void Init(string[] productIDs, Action<Dictionary<string, string>> onPrices) {
		Dictionary<string, string> prices = new Dictionary<string, string>();
		foreach (string id in productIDs) {
			if (priceTable.ContainsKey(id)) prices[id] = priceTable[id];
		}
		Later(() => onPrices(prices));
	}

	public static void Purchase(string productID, Action<string, bool> onResult) {
		bool paid = paysForTest && priceTable.ContainsKey(productID);
		Debug.Log("Billing: purchase of " + productID + (paid ? " paid" : " not paid"));
		Later(() => onResult(productID, paid));
	}

	// For tests only: whether later purchases are paid.
	public static void SetPaysForTest(bool pays) {
		paysForTest = pays;
	}

	static void Later(Action a) {
		pending.Add(a);
		EngineLoop.onFrame -= Flush;
		EngineLoop.onFrame += Flush;
	}

	static void Flush() {
		EngineLoop.onFrame -= Flush;
		Action[] now = pending.ToArray();
		pending.Clear();
		foreach (Action a in now) a();
	}
}
