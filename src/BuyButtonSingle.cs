/*
 * Shows one price with a cash or gold icon, the cost and a heading, and passes that price to the
 * callback when clicked.
 */
using UnityEngine;

public class BuyButtonSingle : MonoBehaviour
{

	public UISprite gold, cash;

	public UISprite buttonRoot;

	public UILabel heading;
	public UILabel cost;

	public SinglePrice price;

	BuyButtonCB callback;

	

	public void Init(SinglePrice p, BuyButtonCB cb, string head = "Purchase")
	{
		heading.text = head;
		callback = cb;
		price = p;
		// Both icons start hidden; Cash shows the cash icon, every other currency the gold one.
		gold.gameObject.SetActive(false);
		cash.gameObject.SetActive(false);

		if(price.currency == Currency.Cash)
		{
			cash.gameObject.SetActive(true);

		}else
		{
			gold.gameObject.SetActive(true);
		}
		cost.text = p.val.ToString();

		UIEventListener.Get(buttonRoot.gameObject).onClick += (go)=> { cb(price); };

	}


}
