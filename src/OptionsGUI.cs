/*
 * Binds the options controls to the settings held by GameStateManager. In Start, each slider and
 * toggle is first set from the stored value, and then an onChange handler writes later changes
 * back. The label shows the device's unique identifier.
 */
using UnityEngine;

public class OptionsGUI : MonoBehaviour {

	public UISlider sensitivitySlider;
	public UIToggle invertToggleX;
	public UIToggle invertToggleY;
	public UIToggle bulletTimeToggle;
	public UILabel idLabel;

	// Use this for initialization
	void Start () {
		float sens = GameStateManager.instance.GetSensitivity ();
		// Assigning the value before adding the handler keeps this initial load from being written
		// back through it.
		sensitivitySlider.value = sens;

		EventDelegate.Add(sensitivitySlider.onChange, () => {
			GameStateManager.instance.SetSensitivity(sensitivitySlider.value);
		});

		invertToggleX.value = GameStateManager.instance.GetIsInvertedX ();
		EventDelegate.Add(invertToggleX.onChange, () => {
			GameStateManager.instance.SetIsInvertedX(invertToggleX.value);
		});

		invertToggleY.value = GameStateManager.instance.GetIsInvertedY ();
		EventDelegate.Add(invertToggleY.onChange, () => {
			GameStateManager.instance.SetIsInvertedY(invertToggleY.value);
		});

		// A checked toggle means bullet time is disabled.
		bulletTimeToggle.value = GameStateManager.instance.GetIsBulletTimeDisabled ();
		EventDelegate.Add(bulletTimeToggle.onChange, () => {
			GameStateManager.instance.SetIsBulletTimeDisabled(bulletTimeToggle.value);
		});

		idLabel.text = "User ID: "+SystemInfo.deviceUniqueIdentifier;
	}
}
