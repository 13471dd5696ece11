/*
 * Shows one coin pack in the store and forwards buy clicks to CoinStore by coinID; a sale set
 * before Init is only recorded, and appears once Init supplies the cost string.
 */
using UnityEngine;

public class CoinStoreItem : MonoBehaviour
{
	public string coinID;
	public string coinName;

	public int origNumCoins;

	
	public Currency currency;
	public UILabel headingLabel;
	public UILabel nameLabel;
	public UILabel quantCostLabel;
	public UIButton buyButton;
	
	// Boolean isOnSale: This states whether a coin item in the store is on sale
	bool isOnSale;
	int saleCoins;
	
	private string costString;

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(buyButton.gameObject).onClick += ClickedBuy;
	}

	public string GetCostString()
	{
		return costString;
	}
	void ClickedBuy(GameObject g)
	{
		CoinStore.instance.ClickedBuy(coinID);
	}

	/// <summary>
	/// Only counts above origNumCoins mark a sale; others are ignored.
	/// </summary>
	public void SetSale(int newNumCoins)
	{
		Debug.Log("Setting sale: "+coinID+": "+newNumCoins);

		if(newNumCoins > origNumCoins)
		{
			Debug.Log("Is on sale, yes");
			isOnSale = true;
			saleCoins = newNumCoins;

			if(costString == null)
			{
				// Hold off on it...

			}else
			{
				SetQuantCostLabel();
			}
		}
		
	}

	private void SetQuantCostLabel()
	{
		Debug.Log("Setting quant cost label");

		if(isOnSale)
		{
			Debug.Log("On sale");
			// Green sale text: origNumCoins 100 after SetSale(150) shows 'Sale! 150' and the
			// currency name over the cost.
			quantCostLabel.text = "[00FF00]Sale! "+GetActualNumCoins() +" "+currency +"[-]\n"+costString;
		}else
		{
			quantCostLabel.text = GetActualNumCoins() +" "+currency +"\n"+costString;
		}


	}

	public void Init(string cost)
	{
		costString = cost;
		
		headingLabel.text = coinName;
		nameLabel.text = coinName;
		
		SetQuantCostLabel();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Returns the sale count when it beats the original, else the original.
	/// </summary>
	public int GetActualNumCoins()
	{
		if(saleCoins > origNumCoins)
		{
			return saleCoins;
		}
		
		return origNumCoins;
		
	}
}
