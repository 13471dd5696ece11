using UnityEngine;

/// <summary>
/// The guns in play: the player's primary and secondary gun, mounted on the WeaponCamera rig, with
/// the shots taken per gun and in total for this mission.
/// </summary>
public class InGameWeaponManager : MonoBehaviour {
	public static InGameWeaponManager instance;

	public WeaponCamera weaponCamera;

	Gun primaryGun, secondaryGun, currentGun;
	int primaryShotsTaken, secondaryShotsTaken, totalShotsTaken;

	void Awake () {
		instance = this;
	}

	void Start () {
		MountGuns();
	}

	/// <summary>
	/// Puts a copy of each equipped gun prefab under the rig's weaponParent and points the gun at
	/// the rig's arms and idle/ready positions. Both start hidden until EquipGun.
	/// </summary>
	void MountGuns () {
		if (primaryGun != null) {
			return;
		}
		primaryGun = Mount(WeaponsManager.instance.GetPrimaryGun());
		if (WeaponsManager.instance.GetSecondaryGun() != null) {
			secondaryGun = Mount(WeaponsManager.instance.GetSecondaryGun());
		}
	}

	Gun Mount (Gun prefab) {
		GameObject go = (GameObject)Instantiate(prefab.gameObject);
		go.transform.parent = weaponCamera.weaponParent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		Gun gun = go.GetComponent<Gun>();
		gun.armsRoot = weaponCamera.armsRoot;
		gun.idlePos = weaponCamera.idlePos;
		gun.readyPos = weaponCamera.readyPos;
		go.SetActive(false);
		return gun;
	}

	public Gun GetPrimaryGun () {
		MountGuns();
		return primaryGun;
	}

	public bool HasSecondaryWeapon () {
		return secondaryGun != null;
	}

	/// <summary>
	/// Shows the given gun (one of the mounted ones) and hides the other.
	/// </summary>
	public void EquipGun (Gun gun) {
		if (currentGun != null && currentGun != gun) {
			currentGun.gameObject.SetActive(false);
		}
		currentGun = gun;
		currentGun.gameObject.SetActive(true);
	}

	/// <summary>
	/// Called once the arms have dropped out of view: equips the other gun and raises the arms back
	/// to the idle position.
	/// </summary>
	public void SwapWeapons () {
		if (!HasSecondaryWeapon()) {
			return;
		}
		EquipGun(currentGun == primaryGun ? secondaryGun : primaryGun);
		currentGun.IdlePosition(() => {});
	}

	public Gun GetCurrentWeapon () {
		return currentGun;
	}

	public GunAttributes GetAttributes () {
		return currentGun.GetAttributesWithUpgrades();
	}

	/// <summary>
	/// Counts the shot before the gun fires, so the gun sees a full magazine used up on the shot
	/// that empties it.
	/// </summary>
	public void FireCurrentGun (bool bulletTime) {
		if (currentGun == primaryGun) {
			primaryShotsTaken++;
		} else {
			secondaryShotsTaken++;
		}
		totalShotsTaken++;
		currentGun.Fire(bulletTime);
	}

	public int GetNumShotsTaken () {
		return (currentGun == primaryGun) ? primaryShotsTaken : secondaryShotsTaken;
	}

	public int GetTotalNumShotsTaken () {
		return totalShotsTaken;
	}

	/// <summary>
	/// After a shot that emptied the magazine: the reload time, and the scope must close. Otherwise
	/// the time between shots.
	/// </summary>
	public float GetReloadTime (out bool needZoomOut) {
		GunAttributes attrs = GetAttributes();
		needZoomOut = GetNumShotsTaken() % attrs.capacity == 0;
		return needZoomOut ? attrs.reloadTime : attrs.fireTime;
	}

	public WeaponCamera GetWeaponCamera () {
		return weaponCamera;
	}
}
