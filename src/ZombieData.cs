using UnityEngine;
using System;
using JsonFx.Json;
using System.Security;

/// <summary>
/// Zombie LOD definition
/// </summary>
[System.Serializable]
public class ZombieLOD {
	/// <summary>
	/// The min dist.
	/// </summary>
	public float minDist;
	
	/// <summary>
	/// The max dist.
	/// </summary>
	public float maxDist;
	
	/// <summary>
	/// The mesh.
	/// </summary>
	public Mesh mesh;
}

/// <summary>
/// Body part damage class to couple colliders with damage stats.
/// </summary>
public class BodyPartDamage {
	/// <summary>
	/// The collider.
	/// </summary>
	public Collider coll;
	
	/// <summary>
	/// The current damage.
	/// </summary>
	public float currDamage;
	
	/// <summary>
	/// The damage to kill the zombie by hitting here.
	/// </summary>
	public float dieDamage;
	
	/// <summary>
	/// The damage to slice off this body part.
	/// </summary>
	public float sliceDamage;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="BodyPartDamage"/> class.
	/// </summary>
	/// <param name='c'>
	/// C.
	/// </param>
	/// <param name='cd'>
	/// Cd.
	/// </param>
	/// <param name='sd'>
	/// Sd.
	/// </param>
	public BodyPartDamage(Collider c, float cd, float sd) {
		// With this overload the kill threshold equals the slice threshold, so damage that severs
		// this part also reaches the kill amount.
		coll = c;
		currDamage = cd;
		sliceDamage = sd;
		dieDamage = sd;
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="BodyPartDamage"/> class.
	/// </summary>
	/// <param name='c'>
	/// C.
	/// </param>
	/// <param name='cd'>
	/// Cd.
	/// </param>
	/// <param name='sd'>
	/// Sd.
	/// </param>
	/// <param name='dd'>
	/// Dd.
	/// </param>
	public BodyPartDamage(Collider c, float cd, float sd, float dd) {
		coll = c;
		currDamage = cd;
		sliceDamage = sd;
		dieDamage = dd;
	}
};

/// <summary>
/// Zombie variation in terms of texture and difficulty.
/// </summary>
[System.Serializable]
public class ZombieVariation {
	/// <summary>
	/// The difficulty.
	/// </summary>
	public ZombieDifficulty difficulty;
	
	/// <summary>
	/// The texture.
	/// </summary>
	public  Texture2D texture;
	
	/// <summary>
	/// The die damage.
	/// </summary>
	public float dieDamage;
	
	/// <summary>
	/// The minimum movement speed.
	/// </summary>
	public float minSpeed;
	
	/// <summary>
	/// The max movement speed.
	/// </summary>
	public float maxSpeed;
}
