
/// <summary>
/// Gold is the premium currency; Cash is earned in play.
/// </summary>
public enum Currency {
	Gold,
	Cash
}

public delegate void BuyButtonCB(SinglePrice price);

public class SinglePrice {

	public Currency currency;
	public int val;

	public SinglePrice(Currency c, int v) {
		currency = c;
		val = v;
	}
}

/// <summary>
/// The player pays either option.
/// </summary>
public class DoublePrice {

	public SinglePrice goldOption;
	public SinglePrice cashOption;

	public DoublePrice(SinglePrice g, SinglePrice c) {
		goldOption = g;
		cashOption = c;
	}
}

/// <summary>
/// A price in gold, cash or both. With both set it is a double price (pay either); otherwise the
/// single price is the one currency that is set (gold when neither is).
/// </summary>
public class Price : System.IComparable<Price> {

	private int gold;
	private int cash;
	public bool isDoublePrice;
	public SinglePrice singlePrice;
	public DoublePrice doublePrice;

	public Price(int g, int c) {
		gold = g;
		cash = c;
		isDoublePrice = gold > 0 && cash > 0;
		if (isDoublePrice) {
			doublePrice = new DoublePrice(new SinglePrice(Currency.Gold, gold), new SinglePrice(Currency.Cash, cash));
		} else if (cash > 0) {
			singlePrice = new SinglePrice(Currency.Cash, cash);
		} else {
			singlePrice = new SinglePrice(Currency.Gold, gold);
		}
	}

	public int GetGoldPrice() {
		return gold;
	}

	/// <summary>
	/// Cheaper first: by gold, then by cash.
	/// </summary>
	public int CompareTo(Price other) {
		if (gold != other.gold) {
			return gold.CompareTo(other.gold);
		}
		return cash.CompareTo(other.cash);
	}
}
