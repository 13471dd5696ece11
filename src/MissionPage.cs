/*
 * Holds editor-assigned references to a mission page's labels, grid, buttons, panels and blocker,
 * with no behaviour of its own.
 */
using UnityEngine;

public class MissionPage : MonoBehaviour {

	public UILabel zoneHeading;
	public UIGrid grid;
	public GameObject dragger;

	public UILabel infoHeading;
	public UILabel infoDesc;
	public UILabel rewardGold;
	public UILabel rewardCash;
	public UILabel staminaUsed;
	public UILabel equipmentStatus;
	public GameObject playButton;
	public GameObject fixEquipmentButton;
	public GameObject rightSidePanel;
	public GameObject blocker;
	public GameObject downloadButton;
	public UILabel blockerLabel;
}
