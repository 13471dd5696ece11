/*
 * Sets up a two-option purchase button, showing the same heading and each option's value, and
 * reports whichever option is clicked to the supplied callback.
 */
using UnityEngine;

public class BuyButtonDouble : MonoBehaviour
{

	public GameObject goldRoot;
	public GameObject cashRoot;

	public UILabel goldHeading;
	public UILabel cashHeading;

	public UILabel goldCost;
	public UILabel cashCost;
	public DoublePrice price;

	BuyButtonCB callback;




	public void Init(DoublePrice p, BuyButtonCB cb, string head = "Purchase")
	{
		goldHeading.text = head;
		cashHeading.text = head;

		callback = cb;
		price = p;
		goldCost.text = price.goldOption.val.ToString();
		cashCost.text = price.cashOption.val.ToString();

		// Each click passes the matching option from the stored price to cb.
		UIEventListener.Get(goldRoot).onClick += (go) => { cb(price.goldOption); };
		UIEventListener.Get(cashRoot).onClick += (go) => { cb(price.cashOption); };

	}



}
