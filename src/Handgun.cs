/*
 * Shared firing and layout for handguns. It supplies fixed attachment points and animation times,
 * and a Fire that shows a muzzle flash, picks a reload sound, and queues the fire animation and
 * possibly the reload animation at speeds scaled to the in-game attributes.
 */
using UnityEngine;

public abstract class Handgun : Gun {
	public GameObject slide;
    public GameObject bulletPrefab;

    public override GameObject GetBulletPrefab(){ return bulletPrefab; }
    /// <summary>
    /// Fixed local vectors, the same for every subclass; the Transform fields on Gun are not read
    /// here.
    /// </summary>
    public override Vector3 GetBarrelPt(){ return new Vector3( -0.01203684f, 0.006697642f, -0.02305735f ); }
    public override Vector3 GetAmmoPt(){ return new Vector3( -0.01203684f, 0.03367265f, 0.496109f ); }
    public override Vector3 GetMuzzlePt(){ return new Vector3( -0.01253986f, 0.03448407f, 0.5088014f ); }
    public override Vector3 GetStockPt(){ return new Vector3( -0.01559087f, 0.01249269f, -0.03839048f ); }
    public override Vector3 GetSightPt(){ return new Vector3( -0.01182442f, 0.07968326f, -0.0722864f ); }
    public override Vector3 GetNightVisionPt(){ return new Vector3( -0.01182443f, 0.07968343f, -0.2195967f ); }
    public override float GetNormalFireAnimationTime(){ return 0.8f; }
    public override float GetNormalReloadAnimationTime(){ return 2.1f; }


    public override bool Fire(bool bulletTime = false){
        
        AudioSource.PlayClipAtPoint( fireSound, barrelExit.transform.position );

        GameObject flashPS = (Instantiate( flash.gameObject ) as GameObject);
        ParticleSystem flashPart = flashPS.particleSystem;

        Utilities.SetAllLayers( flashPart.gameObject, this.gameObject.layer );

        flashPart.transform.parent = barrelExit.transform;
        flashPart.transform.localPosition = Vector3.zero;
        flashPart.transform.localRotation = Quaternion.identity;

        // In bullet time one particle is emitted at normal speed; otherwise the whole effect plays
        // ten times faster.
        if( bulletTime ){
            Utilities.SetPlaybackSpeed( flashPart, 1.0f );
            Utilities.EmitOne( flashPart, true );
        }
        else {
            Utilities.SetPlaybackSpeed( flashPart, 10.0f );
            flashPart.Play( true );
        }

        int shotsTaken = InGameWeaponManager.instance.GetNumShotsTaken();

        int cap = InGameWeaponManager.instance.GetAttributes().capacity;
        float fireTime = InGameWeaponManager.instance.GetAttributes().fireTime;
        float reloadTime = InGameWeaponManager.instance.GetAttributes().reloadTime;

        // Scales the clip to the stat, so a fireTime of 0.4 gives speed 0.8/0.4 = 2.
        float fireSpeed = GetNormalFireAnimationTime() / fireTime;
        float reloadSpeed = GetNormalReloadAnimationTime() / reloadTime;

        // A reload happens when the shot count is a multiple of capacity. With capacity 6, shot 6
        // or shot 12 queues the reload and returns true, while shot 3 returns false. A capacity of
        // 0 throws DivideByZeroException.
        if( shotsTaken % cap == 0 ){
            StartCoroutine( DoPlayGunSound(GunSound.FullReload, 0.3f, reloadTime) );
        }
        else {
            StartCoroutine( DoPlayGunSound(GunSound.BetweenShotReload, 0.3f, fireTime) );
        }

        armsRoot.animation.CrossFadeQueued( "Fire" ).speed = fireSpeed;
        if( shotsTaken % cap == 0 ){
            armsRoot.animation.CrossFadeQueued( "ReloadHandgun" ).speed = reloadSpeed;
            return true;
        }
        else {
            return false;
        }
    }
}
