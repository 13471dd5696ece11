using UnityEngine;

/// <summary>
/// Flashes the hurt overlay when a zombie hits the player; the flash fades out over fadeTime.
/// InGameControls counts the hurt, this only shows it.
/// </summary>
public class UIDamageManager : MonoBehaviour {
	static UIDamageManager instance;

	public UISprite hurtOverlay;
	public float flashAlpha = 0.8f;
	public float fadeTime = 1f;

	void Awake () {
		instance = this;
		hurtOverlay.alpha = 0f;
	}

	void Update () {
		hurtOverlay.alpha = Mathf.MoveTowards(hurtOverlay.alpha, 0f, Time.deltaTime * flashAlpha / fadeTime);
	}

	/// <summary>
	/// fromPos is where the hit came from; the flash covers the whole screen, so it is not used.
	/// </summary>
	public static void OnDamage (Vector3 fromPos) {
		if (instance != null) {
			instance.hurtOverlay.alpha = instance.flashAlpha;
		}
	}
}
