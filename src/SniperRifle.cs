/*
 * Provides shared sniper-rifle behaviour: fixed attachment points, normal animation lengths and a
 * Fire routine built like the shotgun's, with two differences. The muzzle flash is turned to point
 * from the barrel point toward the muzzle point. Firing animations are skipped while zoomed in,
 * unless the shot triggers a full reload.
 */
using UnityEngine;

public abstract class SniperRifle : Gun
{
    public GameObject bulletPrefab;

    public override GameObject GetBulletPrefab()
    {
        return bulletPrefab;
    }

    public override Vector3 GetBarrelPt()
    {
        return new Vector3(-0.01203684f, 0.006697642f, -0.02305735f);
    }

    public override Vector3 GetAmmoPt()
    {
        return new Vector3(-0.01203684f, 0.03367265f, 0.496109f);
    }

    public override Vector3 GetMuzzlePt()
    {
        return new Vector3(-0.01253986f, 0.03448407f, 0.5088014f);
    }

    public override Vector3 GetStockPt()
    {
        return new Vector3(-0.01559087f, 0.01249269f, -0.03839048f);
    }

    public override Vector3 GetSightPt()
    {
        return new Vector3(-0.01182442f, 0.07968326f, -0.0722864f);
    }

    public override Vector3 GetNightVisionPt()
    {
        return new Vector3(-0.01182443f, 0.07968343f, -0.2195967f);
    }

    /// <summary>
    /// Fire divides these lengths by the attribute times to get playback speeds.
    /// </summary>
    public override float GetNormalFireAnimationTime () {
        return 1.9f;
    }
    public override float GetNormalReloadAnimationTime () {
        return 3f;
    }

    public override bool Fire(bool bulletTime = false)
    {
        AudioSource.PlayClipAtPoint(fireSound, barrelExit.transform.position);
        ParticleSystem newFlash = (Instantiate(flash.gameObject) as GameObject).particleSystem;
        newFlash.transform.parent = barrelExit.transform;
        newFlash.transform.localPosition = Vector3.zero;
        // Muzzle minus barrel is about (-0.0005, 0.0278, 0.5319), so the flash faces almost
        // straight along barrelExit's local +z with a slight tilt toward +y.
        newFlash.transform.localRotation = Quaternion.LookRotation(GetMuzzlePt() - GetBarrelPt());

        if (bulletTime) {
            Utilities.SetPlaybackSpeed(newFlash, 1f);
            Utilities.EmitOne(newFlash, true);
        }

        int shots = InGameWeaponManager.instance.GetNumShotsTaken();
        int cap = InGameWeaponManager.instance.GetAttributes().capacity;
        float fireTime = InGameWeaponManager.instance.GetAttributes().fireTime;
        float reloadTime= InGameWeaponManager.instance.GetAttributes().reloadTime;

        float fireSpeed = this.GetNormalFireAnimationTime() / fireTime;

        float reloadSpeed = this.GetNormalReloadAnimationTime () / reloadTime;

        if (shots % cap == 0) {
            StartCoroutine (this.DoPlayGunSound (GunSound.FullReload, 0.3f, reloadTime));
        } else {
            StartCoroutine (this.DoPlayGunSound (GunSound.BetweenShotReload, 0.3f, fireTime));
        }

        // Animations play when zoomed out, or on a reload shot at any zoom. When zoomed in between
        // reloads, no clip is queued and Fire returns false.
        if (Director.instance.inGameControls.IsZoomedOut () || shots % cap == 0) {
            if (shots % cap == 0) {
                this.armsRoot.animation.CrossFadeQueued("Fire").speed = reloadSpeed;
                // The reload is three clips queued in order, each at reloadSpeed. With reloadTime
                // 1.5, 3 / 1.5 = 2, so each clip plays at double speed.
                this.armsRoot.animation.CrossFadeQueued("Reload_1_3").speed = reloadSpeed;
                this.armsRoot.animation.CrossFadeQueued("Reload_2_3").speed = reloadSpeed;
                this.armsRoot.animation.CrossFadeQueued("Reload_3_3").speed = reloadSpeed;
                this.armsRoot.animation.CrossFadeQueued("Idle");
                return true;
            } else {
                this.armsRoot.animation.CrossFadeQueued("Fire").speed = fireSpeed;
                return false;
            }
        } else {
            if (shots % cap == 0) {
                return true;
            } else {
                return false;
            }
        }
    }
}
