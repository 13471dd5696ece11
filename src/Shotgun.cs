/*
 * Provides shared shotgun behaviour: fixed attachment points, normal animation lengths and a Fire
 * routine. Fire reads shots taken and current attributes from InGameWeaponManager and scales the
 * queued arm animations to fit the upgraded fire and reload times. Its return value reports
 * whether this shot ends in a full reload.
 */
using UnityEngine;

public abstract class Shotgun : Gun
{
    public GameObject slide;

    public GameObject bulletPrefab;

    public override GameObject GetBulletPrefab()
    {
        return bulletPrefab;
    }

    /// <summary>
    /// Each attachment point is a fixed vector shared by every shotgun, and the values equal those
    /// in SniperRifle.
    /// </summary>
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

    public override float GetNormalFireAnimationTime () {
        return 1.16f;
    }
    public override float GetNormalReloadAnimationTime () {
        return 2.6f;
    }

    public override bool Fire(bool bulletTime = false)
    {
        AudioSource.PlayClipAtPoint(fireSound, barrelExit.transform.position);
        ParticleSystem newFlash = (Instantiate(flash.gameObject) as GameObject).particleSystem;
        newFlash.transform.parent = barrelExit.transform;
        newFlash.transform.localPosition = Vector3.zero;
        newFlash.transform.localRotation = Quaternion.identity;

        if (bulletTime) {
            Utilities.SetPlaybackSpeed(newFlash, 1f);
            Utilities.EmitOne(newFlash, true);
        }

        int shots = InGameWeaponManager.instance.GetNumShotsTaken();
        int cap = InGameWeaponManager.instance.GetAttributes().capacity;
        float fireTime = InGameWeaponManager.instance.GetAttributes().fireTime;
        float reloadTime= InGameWeaponManager.instance.GetAttributes().reloadTime;

        // The speeds stretch the clips to the attribute times. With fireTime 0.58, 1.16 / 0.58 =
        // 2, so the Fire clip plays twice as fast and lasts 0.58 seconds.
        float fireSpeed = this.GetNormalFireAnimationTime() / fireTime;

        float reloadSpeed = this.GetNormalReloadAnimationTime () / reloadTime;

        // cap must be non-zero, or the integer modulus throws. With capacity 2, shots 2 gives 0
        // and takes the reload path, while shots 1 gives 1 and plays only the fire clip.
        if (shots % cap == 0) {
            StartCoroutine (this.DoPlayGunSound (GunSound.FullReload, 0.3f, reloadTime));
        } else {
            StartCoroutine (this.DoPlayGunSound (GunSound.BetweenShotReload, 0.3f, fireTime));
        }

        if (shots % cap == 0) {
            // On a reload shot even the Fire clip runs at reloadSpeed, and Idle is queued last at
            // its own speed.
            this.armsRoot.animation.CrossFadeQueued("Fire").speed = reloadSpeed;
            this.armsRoot.animation.CrossFadeQueued("Reload").speed = reloadSpeed;
            this.armsRoot.animation.CrossFadeQueued("Idle");

            return true;
        } else {
            this.armsRoot.animation.CrossFadeQueued("Fire").speed = fireSpeed;

            return false;
        }
    }
}
