/*
 * Base class for guns that joins a static upgrade catalogue, supplied by each subclass, with the
 * player's saved purchases and the gun's base stats. On Awake it rewrites the price of every
 * catalogue entry from this gun's own gold price, the entry's category and its level. Saved
 * upgrade IDs from GameStateManager are resolved against the catalogue, and their effects are
 * added onto a copy of baseAttributes to give the current or fully upgraded stats. DoPlayGunSound
 * is a coroutine that plays a gun's clips one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public abstract class Gun : Weapon {

	public GunAttributes baseAttributes;
	public Transform barrelPt, ammoPt, muzzlePt, stockPt, sightPt, nightVisionPt, inGameTrans;
	public GameObject armsRoot;
	public Transform idlePos, readyPos;
	public Transform barrelExit;
    public ParticleSystem flash;
	public int[] validZones;
    /// <summary>
    /// Set once CalcUpgradePrices finishes, so later calls on this instance return at once.
    /// </summary>
    private bool pricesInitted;

    public AudioClip fireSound;
    public AudioClip betweenShotSound;
    public AudioClip fullReloadSound;

    public abstract void ReadyPosition( VoidCallback cb );
    public abstract void IdlePosition( VoidCallback cb );
    public abstract bool Fire( bool bulletTime = false );
    public abstract List<GunUpgrade> GetAllAvailableUpgrades();
    public abstract GameObject GetBulletPrefab();
    public abstract Vector3 GetBarrelPt();
    public abstract Vector3 GetAmmoPt();
    public abstract Vector3 GetMuzzlePt();
    public abstract Vector3 GetStockPt();
    public abstract Vector3 GetSightPt();
    public abstract Vector3 GetNightVisionPt();
    public abstract float GetNormalFireAnimationTime();
    public abstract float GetNormalReloadAnimationTime();

	void Awake(){
        CalcUpgradePrices();
	}

    public void CalcUpgradePrices(){
        if( pricesInitted ){
            return;
        }
        List<GunUpgrade> availableUpgrades = GetAllAvailableUpgrades();
        foreach( GunUpgrade gu in availableUpgrades ){
            // Each Price is rebuilt as round(mult * sqrt(gold/20) * lerp(1, 3, level/5)) for both
            // amounts. For example, a gold price of 80 and an Ammo upgrade at level 5 give sqrt(4)
            // = 2 and progression 3, so gold = round(3.1*2*3) = 19 and the second amount is 0.
            // Level 1 gives progression 1.4 and gold round(8.68) = 9. Mathf.Lerp clamps, so levels
            // above 5 are priced like level 5.
            float estimatedGoldValue = price.GetGoldPrice();
            float sqRootValue = Mathf.Sqrt( estimatedGoldValue / 20.0f );
            float progressionN = Mathf.Lerp( 1.0f, 3.0f, gu.levelNum/5.0f );
            float goldMult = 100000.0f;
            float ptMult = 100000.0f;
            switch( gu.category ){
                case GunUpgradeCategory.Ammo:
                    goldMult = 3.1f;
                    ptMult = 0.0f;
                    break;
                case GunUpgradeCategory.Barrel:
                    goldMult = 2.6f;
                    ptMult = 0.0f;
                    break;
                case GunUpgradeCategory.Muzzle:
                    goldMult = 1.1f;
                    ptMult = 22.0f;
                    break;
                case GunUpgradeCategory.NightVision:
                    goldMult = 2.1f;
                    ptMult = 43.0f;
                    break;
                case GunUpgradeCategory.Sight:
                    goldMult = 1.8f;
                    ptMult = 38.0f;
                    break;
                case GunUpgradeCategory.Stock:
                    goldMult = 3.9f;
                    ptMult = 0.0f;
                    break;
                // A category not listed keeps both multipliers at 100000.
                default:
                    break;
            }
            gu.price = new Price( Mathf.RoundToInt(goldMult * sqRootValue * progressionN), Mathf.RoundToInt(ptMult * sqRootValue * progressionN) );
        }
        pricesInitted = true;
    }

    public GunAttributes GetAttributesWithUpgrades( List<GunUpgrade> upgradesPurchased){
        // The new object keeps the result apart from baseAttributes, so changing the returned
        // attributes never alters the inspector values. Operator + also builds a new object at
        // each step. A duplicate entry in the list adds its effect again.
        GunAttributes retGA = baseAttributes;
        retGA = new GunAttributes(
            retGA.power, retGA.stability, retGA.maxZoom, retGA.reloadTime, retGA.fireTime,
            retGA.capacity, retGA.nightVisionTime, retGA.loudness, retGA.recoil
        );
        if( upgradesPurchased != null ){
            foreach( GunUpgrade upgr in upgradesPurchased ){
                retGA += upgr.upgradeEffect.attributesIncrease;
            }
        }
        return retGA;
    }

    /// <summary>
    /// A missing manager or record yields an empty list. An ID that is not found is left out.
    /// </summary>
    public List<GunUpgrade> GetUpgradesPurchased(){
        List<UpgradeVO> upgradesPurchased = null;
        if( GameStateManager.instance != null ){
            WeaponVO currVo = GameStateManager.instance.GetWeaponVOForID(weaponID);
            if( currVo != null ){
                upgradesPurchased = currVo.upgrades;
            }
        }
        if( upgradesPurchased == null ){
            upgradesPurchased = new List<UpgradeVO>();
        }
        List<GunUpgrade> upgrades = new List<GunUpgrade>();
        foreach( UpgradeVO upVo in upgradesPurchased ){
            GunUpgrade upgr = FindUpgradeByID(upVo.upgradeID);
            if( upgr != null ){
                upgrades.Add( upgr );
            }
        }
        return upgrades;
    }

    public bool IsUpgradePurchased( GunUpgrade ug ){
        List<GunUpgrade> purchased = GetUpgradesPurchased();
        // Matching is by reference, since GunUpgrade defines no Equals. It works because
        // GetUpgradesPurchased returns the same catalogue objects that FindUpgradeByID finds. The
        // purchase list is rebuilt on every call.
        if( purchased.Contains(ug) ){
            return true;
        }
        return false;
    }

    public GunAttributes GetAttributesWithUpgrades(){
        List<GunUpgrade> upgradesPurchased = GetUpgradesPurchased();
        return GetAttributesWithUpgrades( upgradesPurchased );
    }

    /// <summary>
    /// Sums every catalogue entry onto the base stats; for the shown handguns the Ammo entries
    /// alone add 18 power.
    /// </summary>
    public GunAttributes GetMaxUpgrades(){
        List<GunUpgrade> upgrades = GetAllAvailableUpgrades();
        return GetAttributesWithUpgrades( upgrades );
    }

    /// <summary>
    /// Matches IDs of the form category_level, such as "Stock_2". The first entry with that ID
    /// wins, and a miss is logged and returns null.
    /// </summary>
    GunUpgrade FindUpgradeByID(string upgradeID){
        List<GunUpgrade> availableUpgrades = GetAllAvailableUpgrades();
        foreach( GunUpgrade upgrade in availableUpgrades ){
            if( upgrade.GetUpgradeID().Equals(upgradeID) ){
                return upgrade;
            }
        }
        Debug.LogError( "Couldn't find upgrade : " + upgradeID + " for gun: " + weaponID );
        return null;
    }

    public override void SelectInWeaponShop(){
        WeaponShop.instance.SelectWeapon(this);
    }

    public IEnumerator DoPlayGunSound( GunSound sound, float delay, float maxTime ){

        yield return new WaitForSeconds(delay);

        AudioClip[] clips = WeaponsManager.instance.GetSoundForGun(sound, this);

        float timeAccum = 0.0f;
        foreach( AudioClip clip in clips ){
            // The check runs before each clip, so a clip that starts under maxTime still plays in
            // full. With maxTime 0.5 and 0.4-second clips, two clips play for 0.8 seconds before
            // the loop stops.
            if( timeAccum > maxTime ){
                break;
            }
            AudioSource.PlayClipAtPoint( clip, stockPt.position );
            yield return new WaitForSeconds( clip.length );
            timeAccum += clip.length;
        }
    }
}
