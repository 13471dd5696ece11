using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton holding the player's state (money, experience, stamina, weapons, options, missions,
/// announcements), loaded from PlayerPrefs in Awake and written back by SaveState.
/// </summary>
public class GameStateManager : MonoBehaviour {

	public static GameStateManager instance;

	// Stamina is kept in points; a full bar is 10 and one point comes back every 5 minutes.
	public const float maxStamina = 10f;
	public const float secondsPerStaminaPoint = 300f;

	const string startingWeaponID = "k98Sniper";

	int gold;
	int cash;
	int expPts;
	float stamina;
	// When stamina last held the stored value; the refill counts from here.
	DateTime staminaTime;

	List<WeaponVO> ownedWeapons = new List<WeaponVO>();
	string primaryWeaponID;
	string secondaryWeaponID;

	float sensitivity;
	bool isInvertedX;
	bool isInvertedY;
	bool isBulletTimeDisabled;

	List<string> completedMissions = new List<string>();
	List<string> seenAnnouncements = new List<string>();

	void Awake() {
		if (instance == null) {
			instance = this;
			LoadState();
		}
	}

	/// <summary>
	/// With no saved state (or when MenuDirector asks for a reset) the player starts fresh: the zone
	/// 1 sniper as primary, no secondary, full stamina, no money and the tutorial ahead.
	/// </summary>
	void LoadState() {
		bool resetAll = MenuDirector.instance != null && MenuDirector.instance.IsResetAllData();
		if (resetAll || !PlayerPrefs.HasKey("weapons")) {
			gold = 0;
			cash = 0;
			expPts = 0;
			stamina = maxStamina;
			// A full bar stays full whatever the time, so the local clock will do here.
			staminaTime = DateTime.UtcNow;
			ownedWeapons = new List<WeaponVO>();
			ownedWeapons.Add(NewWeaponVO(startingWeaponID));
			primaryWeaponID = startingWeaponID;
			secondaryWeaponID = null;
			sensitivity = 0.5f;
			isInvertedX = false;
			isInvertedY = false;
			isBulletTimeDisabled = false;
			completedMissions = new List<string>();
			seenAnnouncements = new List<string>();
			SaveState();
			return;
		}

		gold = PlayerPrefs.GetInt("gold");
		cash = PlayerPrefs.GetInt("cash");
		expPts = PlayerPrefs.GetInt("expPts");
		stamina = PlayerPrefs.GetFloat("stamina");
		staminaTime = Director.StringToDate(PlayerPrefs.GetString("staminaTime"));
		ownedWeapons = WeaponsFromString(PlayerPrefs.GetString("weapons"));
		primaryWeaponID = PlayerPrefs.GetString("primaryWeapon");
		secondaryWeaponID = PlayerPrefs.GetString("secondaryWeapon");
		if (secondaryWeaponID == string.Empty) {
			secondaryWeaponID = null;
		}
		sensitivity = PlayerPrefs.GetFloat("sensitivity");
		isInvertedX = PlayerPrefs.GetInt("invertX") == 1;
		isInvertedY = PlayerPrefs.GetInt("invertY") == 1;
		isBulletTimeDisabled = PlayerPrefs.GetInt("bulletTimeOff") == 1;
		completedMissions = ListFromString(PlayerPrefs.GetString("completedMissions"));
		seenAnnouncements = ListFromString(PlayerPrefs.GetString("seenAnnouncements"));
	}

	public void SaveState() {
		PlayerPrefs.SetInt("gold", gold);
		PlayerPrefs.SetInt("cash", cash);
		PlayerPrefs.SetInt("expPts", expPts);
		PlayerPrefs.SetFloat("stamina", stamina);
		PlayerPrefs.SetString("staminaTime", Director.DateToString(staminaTime));
		PlayerPrefs.SetString("weapons", WeaponsToString(ownedWeapons));
		PlayerPrefs.SetString("primaryWeapon", primaryWeaponID);
		PlayerPrefs.SetString("secondaryWeapon", secondaryWeaponID == null ? string.Empty : secondaryWeaponID);
		PlayerPrefs.SetFloat("sensitivity", sensitivity);
		PlayerPrefs.SetInt("invertX", isInvertedX ? 1 : 0);
		PlayerPrefs.SetInt("invertY", isInvertedY ? 1 : 0);
		PlayerPrefs.SetInt("bulletTimeOff", isBulletTimeDisabled ? 1 : 0);
		PlayerPrefs.SetString("completedMissions", string.Join("|", completedMissions.ToArray()));
		PlayerPrefs.SetString("seenAnnouncements", string.Join("|", seenAnnouncements.ToArray()));
		PlayerPrefs.Save();
	}

	// Weapons are saved as "id:upgrade,upgrade;id:..." e.g. "k98Sniper:Ammo_1,Stock_1;Punisher:".
	static string WeaponsToString(List<WeaponVO> weapons) {
		List<string> parts = new List<string>();
		foreach (WeaponVO w in weapons) {
			List<string> ups = new List<string>();
			foreach (UpgradeVO u in w.upgrades) {
				ups.Add(u.upgradeID);
			}
			parts.Add(w.weaponID + ":" + string.Join(",", ups.ToArray()));
		}
		return string.Join(";", parts.ToArray());
	}

	static List<WeaponVO> WeaponsFromString(string str) {
		List<WeaponVO> weapons = new List<WeaponVO>();
		foreach (string part in str.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries)) {
			string[] idAndUps = part.Split(':');
			WeaponVO w = NewWeaponVO(idAndUps[0]);
			if (idAndUps.Length > 1) {
				foreach (string up in idAndUps[1].Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries)) {
					w.upgrades.Add(NewUpgradeVO(up));
				}
			}
			weapons.Add(w);
		}
		return weapons;
	}

	static List<string> ListFromString(string str) {
		return new List<string>(str.Split(new char[] {'|'}, StringSplitOptions.RemoveEmptyEntries));
	}

	static WeaponVO NewWeaponVO(string weaponID) {
		WeaponVO w = new WeaponVO();
		w.weaponID = weaponID;
		w.upgrades = new List<UpgradeVO>();
		return w;
	}

	static UpgradeVO NewUpgradeVO(string upgradeID) {
		UpgradeVO u = new UpgradeVO();
		u.upgradeID = upgradeID;
		return u;
	}

	// Money

	public int GetGold() {
		return gold;
	}

	public int GetCash() {
		return cash;
	}

	/// <summary>
	/// Takes the price and saves; returns false and takes nothing when there is not enough.
	/// </summary>
	public bool SpendMoney(SinglePrice price) {
		if (price.currency == Currency.Cash) {
			if (cash < price.val) {
				return false;
			}
			cash -= price.val;
		} else {
			if (gold < price.val) {
				return false;
			}
			gold -= price.val;
		}
		SaveState();
		return true;
	}

	/// <summary>
	/// Adds the reward's gold and cash; with expMultiplier > 0 also the experience the
	/// ExperienceManager gives for each currency, scaled by the multiplier.
	/// </summary>
	public void ApplyReward(MissionReward reward, float expMultiplier) {
		gold += reward.gold;
		cash += reward.cash;
		if (expMultiplier > 0f) {
			ExperienceManager.instance.AddExperiencePoints(Currency.Gold, Mathf.RoundToInt(reward.gold * expMultiplier));
			ExperienceManager.instance.AddExperiencePoints(Currency.Cash, Mathf.RoundToInt(reward.cash * expMultiplier));
		}
		SaveState();
	}

	// Experience

	public int GetNumExpPts() {
		return expPts;
	}

	public void AddExperience(int numPts) {
		expPts += numPts;
		SaveState();
	}

	// Stamina

	float GetStaminaPoints() {
		float refilled = (float)(Director.GetCurrentTime() - staminaTime).TotalSeconds / secondsPerStaminaPoint;
		return Mathf.Min(maxStamina, stamina + Mathf.Max(0f, refilled));
	}

	/// <summary>
	/// 0..1, the status bar's value; a mission costing s points can be played while s <= this * 10.
	/// </summary>
	public float GetStamina() {
		return GetStaminaPoints() / maxStamina;
	}

	public void DeductStamina(float amount) {
		stamina = Mathf.Max(0f, GetStaminaPoints() - amount);
		staminaTime = Director.GetCurrentTime();
		SaveState();
	}

	// Weapons

	public List<WeaponVO> GetAllOwnedWeapons() {
		return ownedWeapons;
	}

	/// <summary>
	/// The owned weapon's record, or null when the weapon is not owned.
	/// </summary>
	public WeaponVO GetWeaponVOForID(string weaponID) {
		foreach (WeaponVO w in ownedWeapons) {
			if (w.weaponID == weaponID) {
				return w;
			}
		}
		return null;
	}

	public WeaponVO GetWeaponVOForWeapon(Weapon w) {
		return GetWeaponVOForID(w.weaponID);
	}

	/// <summary>
	/// Records a bought weapon (no upgrades yet) and returns its record.
	/// </summary>
	public WeaponVO AddWeapon(Weapon w) {
		WeaponVO vo = NewWeaponVO(w.weaponID);
		ownedWeapons.Add(vo);
		SaveState();
		return vo;
	}

	/// <summary>
	/// Records a bought upgrade on an owned gun.
	/// </summary>
	public void AddUpgrade(Gun g, GunUpgrade upgrade) {
		GetWeaponVOForWeapon(g).upgrades.Add(NewUpgradeVO(upgrade.GetUpgradeID()));
		SaveState();
	}

	public WeaponVO GetPrimaryWeapon() {
		return GetWeaponVOForID(primaryWeaponID);
	}

	/// <summary>
	/// Null when no secondary weapon is equipped.
	/// </summary>
	public WeaponVO GetSecondaryWeapon() {
		if (secondaryWeaponID == null) {
			return null;
		}
		return GetWeaponVOForID(secondaryWeaponID);
	}

	public void SetPrimaryWeapon(WeaponVO w) {
		primaryWeaponID = w.weaponID;
		SaveState();
	}

	/// <summary>
	/// Null unequips the secondary slot.
	/// </summary>
	public void SetSecondaryWeapon(WeaponVO w) {
		secondaryWeaponID = w == null ? null : w.weaponID;
		SaveState();
	}

	// Options (saved when the Options screen closes)

	public float GetSensitivity() {
		return sensitivity;
	}

	public void SetSensitivity(float sens) {
		sensitivity = sens;
	}

	public bool GetIsInvertedX() {
		return isInvertedX;
	}

	public void SetIsInvertedX(bool inv) {
		isInvertedX = inv;
	}

	public bool GetIsInvertedY() {
		return isInvertedY;
	}

	public void SetIsInvertedY(bool inv) {
		isInvertedY = inv;
	}

	public bool GetIsBulletTimeDisabled() {
		return isBulletTimeDisabled;
	}

	public void SetIsBulletTimeDisabled(bool disabled) {
		isBulletTimeDisabled = disabled;
	}

	// Missions

	public void AddCompletedMission(string missionID) {
		if (!completedMissions.Contains(missionID)) {
			completedMissions.Add(missionID);
		}
		SaveState();
	}

	public bool IsMissionComplete(Mission m) {
		return completedMissions.Contains(m.missionID);
	}

	/// <summary>
	/// Finished once every mission of the series MissionSeries names "Tutorial" is complete.
	/// </summary>
	public bool IsTutorialFinished() {
		foreach (MissionSeries ms in MissionManager.instance.GetAllMissionSeries()) {
			if (ms.seriesID == "Tutorial") {
				foreach (Mission m in ms.missions) {
					if (!IsMissionComplete(m)) {
						return false;
					}
				}
			}
		}
		return true;
	}

	// Announcements

	public bool HasSeenAnnouncement(string announcementID) {
		return seenAnnouncements.Contains(announcementID);
	}

	public void SetSawAnnouncement(string announcementID) {
		if (!seenAnnouncements.Contains(announcementID)) {
			seenAnnouncements.Add(announcementID);
		}
		SaveState();
	}
}
