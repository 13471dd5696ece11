using UnityEngine;
using System.Collections;

/// <summary>
/// Loading overlay with heading, message and progress bar. Sits on an object that stays active and
/// shows or hides loadingRoot; when loading takes longer than the timeout, the timeout message
/// replaces the message.
/// </summary>
public class LoadingWindow : MonoBehaviour {

	public static LoadingWindow instance;

	public GameObject loadingRoot;
	public UILabel heading;
	public UILabel message;
	public UISlider progress;

	// Counts ShowLoading calls, so a timeout left from an earlier showing does nothing.
	private int showNum;

	void Awake() {
		if (instance == null) {
			instance = this;
		}
	}

	public void ShowLoading(string head, string mess, bool showProgress, float timeoutSeconds, string timeoutMessage) {
		heading.text = head;
		message.text = mess;
		progress.value = 0f;
		progress.gameObject.SetActive(showProgress);
		loadingRoot.SetActive(true);
		showNum++;
		StartCoroutine(DoTimeout(showNum, timeoutSeconds, timeoutMessage));
	}

	public void HideLoading() {
		loadingRoot.SetActive(false);
	}

	// Counts real frame time, so a paused or slowed game does not stretch the timeout.
	IEnumerator DoTimeout(int num, float timeoutSeconds, string timeoutMessage) {
		float waited = 0f;
		while (waited < timeoutSeconds) {
			yield return null;
			waited += Time.unscaledDeltaTime;
		}
		if (num == showNum && loadingRoot.activeSelf) {
			message.text = timeoutMessage;
		}
	}
}
