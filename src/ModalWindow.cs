/*
 * Shows a single dialog with a heading, a message and one or two buttons, each paired with a
 * callback. ShowMessage fills the labels and stores the callbacks. With one button it centres the
 * first button and hides the second; with two it puts the first button back at its recorded x.
 * Clicking a button hides the dialog and then runs that button's stored callback.
 * SuggestCoinPurchase builds a currency-shortfall prompt on top of ShowMessage.
 */
using UnityEngine;

public delegate void ButtonCallback();

public class ModalButton{
	public string label;
	public ButtonCallback callback;
	public ModalButton(string l, ButtonCallback cb){
		label = l;
		callback = cb;
	}
}

public class ModalWindow : MonoBehaviour {

	/// <summary>
	/// Set in Awake only by the first instance to wake; later instances leave it alone and do not
	/// hide their own root.
	/// </summary>
	public static ModalWindow instance;

	public GameObject modalRoot;
	public UILabel heading;
	public UILabel message;
	public UILabel button1label;
	public UILabel button2label;
	public GameObject button1GO;
	public GameObject button2GO;

	/// <summary>
	/// Recorded before any layout change, so a two-button call can move button 1 back after a
	/// one-button call has moved it to x = 0.
	/// </summary>
	float button1StartX;

	private ButtonCallback b1CB;
	private ButtonCallback b2CB;

	// Use this for initialization
	void Awake () {
		if(instance == null){
			instance = this;
			button1StartX = button1GO.transform.localPosition.x;
			modalRoot.SetActive(false);
		}
	}
	void Start(){
		UIEventListener.Get(button1GO).onClick += ClickedButton1;
		UIEventListener.Get(button2GO).onClick += ClickedButton2;
	}

	public void ShowMessage(string head, string mess, ModalButton button1, ModalButton button2 = null){
		// Clearing both callbacks first means a one-button call never keeps the previous call's
		// second callback.
		b1CB = null;
		b2CB = null;
		heading.text = head;
		message.text = mess;
		// button1 is required; a null argument throws here.
		button1label.text = button1.label;
		b1CB = button1.callback;
		if(button2 == null){
			button1GO.transform.localPosition = new Vector3(0.0f, button1GO.transform.localPosition.y, button1GO.transform.localPosition.z);
			button2GO.SetActive(false);
		}else{
			button1GO.transform.localPosition = new Vector3(button1StartX, button1GO.transform.localPosition.y, button1GO.transform.localPosition.z);
			button2GO.SetActive(true);
			b2CB = button2.callback;
			button2label.text = button2.label;
		}
		modalRoot.SetActive(true);
	}

	void ClickedButton1(GameObject g){
		// Hiding before the callback lets a callback that calls ShowMessage leave the new dialog
		// visible instead of hiding it afterwards.
		HideMe ();
		if(b1CB != null){
			b1CB();
		}
	}

	void ClickedButton2(GameObject g){
		HideMe ();
		if(b2CB != null){
			b2CB();
		}
	}

	public void HideMe(){
		modalRoot.SetActive(false);
	}

	public bool IsDisplayed(){
		// activeInHierarchy is also false when a parent of the root is inactive.
		return modalRoot.activeInHierarchy;
	}

	public void SuggestCoinPurchase(Currency currency, int val, GUIScreen hideScreen){
		if(!CoinStore.instance.IsStoreInitialized()){	
			// The empty callback means OK only closes the dialog.
			ShowMessage("Unavailable", "The coin store is not currently available. Try again later.", new ModalButton("OK", ()=>{} ));
			return;
		}
		bool showVideo = false;
		// Small shortfalls, 10 Gold or less or 200 Cash or less, also offer videos as a second
		// way to earn it.
		if(currency == Currency.Gold && val <= 10){
			showVideo = true;
		}else if(currency == Currency.Cash && val <= 200){
			showVideo = true;
		}

		if(showVideo){
			ShowMessage("Need "+currency.ToString(), "You are short "+val+" "+currency.ToString()+". Here's an offer to cover the difference, or you can watch some videos to earn it quickly.", new ModalButton("Offer", ()=>{ MenuDirector.instance.ShowCoinStoreOffer(currency, val, hideScreen); } ), new ModalButton("Videos", ()=>{ MenuDirector.instance.ShowCoinStoreOfferFree(currency, val, hideScreen, true); }));
		}else{
			// Cancel has an empty callback, so it only closes the dialog.
			ShowMessage("Need "+currency.ToString(), "You are short "+val+" "+currency.ToString()+". Here's an offer to cover the difference.", new ModalButton("Offer", ()=>{ MenuDirector.instance.ShowCoinStoreOffer(currency, val, hideScreen); } ), new ModalButton("Cancel", ()=>{ } ));
		}
	}
}
