/*
 * Holds a gun's nine stats as one mutable object, with fieldwise addition and subtraction,
 * interpolation, rounding and comparison. Upgrade effects are built by chaining With setters on
 * Zero, summed with +, and checked against targets with CompareTo and IsCloser. Higher is better
 * for power, stability, maxZoom, capacity and nightVisionTime, and lower is better for reloadTime,
 * fireTime, loudness and recoil. CompareTo, IsCloser and RoundAnyDecimals all follow that split.
 */
using UnityEngine;

[System.Serializable]
public class GunAttributes : System.IComparable<GunAttributes>{

    public float power, stability, maxZoom, reloadTime, fireTime, nightVisionTime, loudness, recoil;
    public int capacity;

    public GunAttributes(float p, float st, float mz, float rt, float ft, int c, float nvt, float ld, float rc){
        power = p; stability = st; maxZoom = mz; reloadTime = rt; fireTime = ft; capacity = c; nightVisionTime = nvt; loudness = ld; recoil = rc;
    }

    /// <summary>
    /// Cuts value down to the given number of decimals, so Floor(1.27, 1) gives floor(12.7)/10 =
    /// 1.2. Ceil does the same upward, so Ceil(0.231, 2) gives 0.24.
    /// </summary>
    static float Floor(float value, int decimals = 1){
        float power = Mathf.Pow(10, decimals);
        return Mathf.Floor(value * power)/power;
    }
    static float Ceil(float value, int decimals = 1){
        float power = Mathf.Pow(10, decimals);
        return Mathf.Ceil(value * power)/power;
    }
    /// <summary>
    /// Each stat is rounded toward its worse side: higher-is-better stats are floored and
    /// lower-is-better ones are ceiled, so rounded values never look better than the real ones.
    /// capacity is already whole and is left as it is.
    /// </summary>
    public void RoundAnyDecimals(){
        power = Floor(power, 1);
        stability = Floor(stability, 2);
        maxZoom = Floor(maxZoom, 1);
        reloadTime = Ceil(reloadTime, 1);
        fireTime = Ceil(fireTime, 2);
        nightVisionTime = Floor(nightVisionTime, 0);
        loudness = Ceil(loudness, 0);
        recoil = Ceil(recoil, 0);
    }

    public static GunAttributes Copy(GunAttributes o){
        // Adding to a fresh Zero gives a new object with the same values, so changing the copy
        // leaves o untouched.
        return (Zero() + o);
    }

    /// <summary>
    /// This is a partial order. It returns 1 when this is at least as good in every stat, -1 when
    /// it is at most as good in every stat, and 0 when the stats are mixed. Identical attributes
    /// pass the first test and return 1, and a NaN stat fails both tests and gives 0.
    /// </summary>
    public int CompareTo(GunAttributes other) {

		if (other == null)
			return 1;

		if ((power >= other.power) &&
			(stability >= other.stability) &&
			(maxZoom >= other.maxZoom) &&
			(reloadTime <= other.reloadTime) &&
			(fireTime <= other.fireTime) &&
			(capacity >= other.capacity) &&
			(nightVisionTime >= other.nightVisionTime) &&
			(loudness <= other.loudness) &&
			(recoil <= other.recoil))
            return 1;

		if ((power <= other.power) &&
			(stability <= other.stability) &&
			(maxZoom <= other.maxZoom) &&
			(reloadTime >= other.reloadTime) &&
			(fireTime >= other.fireTime) &&
			(capacity <= other.capacity) &&
			(nightVisionTime <= other.nightVisionTime) &&
			(loudness >= other.loudness) &&
			(recoil >= other.recoil))
			return -1;

		return 0;

	}

    /// <summary>
    /// Returns true as soon as one stat that had not yet reached target has moved toward it from
    /// before. For example, before.power 10, target.power 15 and this.power 12 give diff 2 &gt; 0.
    /// Other stats moving away are not weighed.
    /// </summary>
    public bool IsCloser(GunAttributes before, GunAttributes target){
        GunAttributes diff = this - before;

        if( before.power < target.power && diff.power > 0 ){ return true; }
        if( before.capacity < target.capacity && diff.capacity > 0 ){ return true; }
        if( before.fireTime > target.fireTime && diff.fireTime < 0 ){ return true; }
        if( before.loudness > target.loudness && diff.loudness < 0 ){ return true; }
        if( before.maxZoom < target.maxZoom && diff.maxZoom > 0 ){ return true; }
        if( before.nightVisionTime < target.nightVisionTime && diff.nightVisionTime > 0 ){ return true; }
        if( before.recoil > target.recoil && diff.recoil < 0 ){ return true; }
        if( before.reloadTime > target.reloadTime && diff.reloadTime < 0 ){ return true; }
        if( before.stability < target.stability && diff.stability > 0 ){ return true; }

        return false;
    }
    /// <summary>
    /// The With setters overwrite the field and return the same object, so calling them on a shared
    /// instance changes it for every holder.
    /// </summary>
    public GunAttributes WithStability(float st){ stability = st; return this; }
    public GunAttributes WithPower(float p){ power = p; return this; }
    public GunAttributes WithMaxZoom(float p){ maxZoom = p; return this; }
    public GunAttributes WithReloadTime(float p){ reloadTime = p; return this; }
    public GunAttributes WithFireTime(float p){ fireTime = p; return this; }
    public GunAttributes WithCapacity(int p){ capacity = p; return this; }
    public GunAttributes WithNightVision(float p){ nightVisionTime = p; return this; }
    public GunAttributes WithLoudness(float p){ loudness = p; return this; }
    public GunAttributes WithRecoil(float p){ recoil = p; return this; }

    /// <summary>
    /// A neutral floor for CompareTo: zero for higher-is-better stats and very large values for
    /// lower-is-better ones. Attributes with non-negative gains and smaller costs therefore compare
    /// as 1 against it. MinPower uses it so that only power sets a real requirement.
    /// </summary>
    public static GunAttributes Base(){
        return new GunAttributes(
            0, //power
            0, //stability
            0f, //maxZoom
            9999999, //reloadTime
            999999, //fireTime
            0, //capacity
            0f, //night 
            9999999, //loudness
            9999999 //recoil
        );
    }
    public static GunAttributes Zero(){
        return new GunAttributes(0, 0, 0, 0, 0, 0, 0, 0, 0);
    }

    public static GunAttributes MinPower(float p){
        GunAttributes ga = Base();
        ga.power = p;
        return ga;
    }

    public static GunAttributes Lerp(GunAttributes ga1, GunAttributes ga2, float t) {
		if (t < 0f) {
			t = 0f;
		}
		if (t > 1f) {
			t =1f;
		}
		return new GunAttributes(
			Mathf.Lerp(ga1.power, ga2.power, t),
			Mathf.Lerp(ga1.stability, ga2.stability, t),
			Mathf.Lerp(ga1.maxZoom, ga2.maxZoom, t),
			Mathf.Lerp(ga1.reloadTime, ga2.reloadTime, t),
			Mathf.Lerp(ga1.fireTime, ga2.fireTime, t),
			(int)Mathf.Lerp(ga1.capacity, ga2.capacity, t),
			Mathf.Lerp(ga1.nightVisionTime, ga2.nightVisionTime, t),
			Mathf.Lerp(ga1.loudness, ga2.loudness, t),
			Mathf.Lerp(ga1.recoil, ga2.recoil, t)
            );
	}

    public override string ToString(){
        // The N format shows two decimals with group separators, and capacity is formatted the
        // same way.
        return string.Format(
            "[GunAttributes] Power: {0:N}, Stability: {1:N}, MaxZoom: {2:N}, Reload Time: {3:N}, Fire Time: {4:N}, Capacity: {5:N}, Night Vision Time: {6:N}, Loudness: {7:N}, Recoil: {8:N}",
            power, stability, maxZoom, reloadTime, fireTime, capacity, nightVisionTime, loudness, recoil
        );
    }
    public static GunAttributes operator +( GunAttributes ga1, GunAttributes ga2 ){
        return new GunAttributes(
            ga1.power + ga2.power,
            ga1.stability + ga2.stability,
            ga1.maxZoom + ga2.maxZoom,
            ga1.reloadTime + ga2.reloadTime,
            ga1.fireTime + ga2.fireTime,
            ga1.capacity + ga2.capacity,
            ga1.nightVisionTime + ga2.nightVisionTime,
            ga1.loudness + ga2.loudness,
            ga1.recoil + ga2.recoil
        );
    }
    public static GunAttributes operator -(GunAttributes ga1, GunAttributes ga2){
        return new GunAttributes(
            ga1.power - ga2.power,
            ga1.stability - ga2.stability,
            ga1.maxZoom - ga2.maxZoom,
            ga1.reloadTime - ga2.reloadTime,
            ga1.fireTime - ga2.fireTime,
            ga1.capacity - ga2.capacity,
            ga1.nightVisionTime - ga2.nightVisionTime,
            ga1.loudness - ga2.loudness,
            ga1.recoil - ga2.recoil
        );
    }
}
