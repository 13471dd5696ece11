/*
 * Runs one zombie from setup to death. An init call (Init, InitWithDifficulty, InitWithVariation
 * or InitHanging) sets the texture, the components, a per-collider damage table and the list of
 * severable parts, then sets isInitted; until then Update does nothing. Each frame, Update picks
 * an LOD mesh and, for a walking zombie, turns it toward the nav agent's steering target. GotShot
 * adds damage to the hit collider's entry and then kills, slices or plays a hit reaction.
 * AttackPlayer starts the coroutines that chase and strike the player. Shared flags such as
 * isStopped, isCrawling and isDead link these paths.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Zombie : MonoBehaviour
{
	/// <summary>
	/// Order matters: Init and InitHanging take element 0, and InitWithDifficulty takes the first
	/// element whose difficulty matches.
	/// </summary>
	public ZombieVariation[] variations;

	/// <summary>
	/// Update uses the first entry whose [minDist, maxDist] range holds the scaled camera distance,
	/// and the last entry while the mesh is not visible.
	/// </summary>
	public ZombieLOD[] lods;
	
	public Collider torsoColl;
	public Collider headColl;
	
	public Collider rArmColl;
	public Collider rForearmColl;
	public Collider rHandColl;
	
	public Collider lArmColl;
	public Collider lForearmColl;
	public Collider lHandColl;
	
	public Collider rLegColl;
	public Collider rShinColl;
	public Collider rFootColl;
	
	public Collider lLegColl;
	public Collider lShinColl;
	public Collider lFootColl;
	
	public Transform ragdollJoint;

	public ZombieContainer container;
	
	/// <summary>
	/// Colliders listed here get a slice threshold of float.MaxValue in InitBodyPartDamages.
	/// </summary>
	public Collider[] unseverables;
	
	public bool isHanging;
	
	private List<Collider> unseverablesList;
	
	/// <summary>
	/// Keyed by collider and filled once by InitBodyPartDamages. Dictionary.Add throws on a
	/// repeated key, so each assigned collider field must be a distinct collider and the table must
	/// be filled only once per zombie.
	/// </summary>
	private Dictionary<Collider, BodyPartDamage> bodyPartDamages = new Dictionary<Collider, BodyPartDamage>(16);
	
	/// <summary>
	/// Holds the transforms passed to Slice, which IsBodyPartSevered checks against. It is null
	/// until an init call runs.
	/// </summary>
	private List<Transform> severedBodyParts;

	private NavMeshAgent navAgent;
	private ZombieSlice zombieSlice;
	private Animator animator;
	
	private Hackable hackable;
	
	private SkinnedMeshRenderer smr;
	
	private Vector3 currDestination;
	
	public ZombieVariation currentVariation;
	
	/// <summary>
	/// currSpeed is the smoothed speed fed to the "Locomotion" parameter. currVel is SmoothDamp's
	/// velocity state and must persist between frames.
	/// </summary>
	private float currSpeed;
	private float currVel;
	
	private bool isDead = false;
	private bool isStopped = false;
	private bool isCrawling = false;
	private bool isShot = false;
	private bool isAttacking = false;
	private bool isInitted = false;
	/// <summary>
	/// Holds the result of the last SetDestination. When it is false and the zombie is within 10
	/// units of the camera, Update turns toward the camera itself.
	/// </summary>
	private bool hasValidPath = true;
	private bool isEating;
	
	private ZombieDamageBar damageBar;
	
	private float baseSpeed;
	
	/// <summary>
	/// Set when an attack animation is triggered and cleared 2 seconds later by DoStopAttackingNow,
	/// so attacks are at least that far apart.
	/// </summary>
	private bool isAttackingNow;

	void Start()
	{
		// This runs before any init call, so the noise loop is already waiting when the zombie is
		// set up.
		StartAudio();
	}
	
	void StartAudio()
	{
		// The coroutine runs on MenuDirector, so it keeps running when this object is disabled,
		// until the object is destroyed.
		MenuDirector.instance.StartCoroutine(DoMakeZombieNoises());
	}
	
	IEnumerator DoMakeZombieNoises()
	{
		// The random first wait of 0.01–3 s keeps zombies spawned together from moaning in unison.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 3f));
		
		// With no head collider the coroutine ends and the zombie never moans.
		if(headColl!=null)
		{
			if(headColl.audio == null)
			{
				headColl.gameObject.AddComponent<AudioSource>();
			}
			// "this != null" uses Unity's overloaded equality, so the loop stops once the
			// component is destroyed. A hanging zombie keeps moaning after it dies.
			while(this != null && (!isDead || isHanging))
			{
				float sndDelay = 0;
				if(headColl && !headColl.audio.isPlaying)
				{
					// A hanging zombie moans only while its renderer is visible.
					if(!isHanging || renderer.isVisible)
					{
						sndDelay = PlaySound(ZombieSound.Moan);
					}
				}
				
				// Adding the clip length returned by PlaySound makes the next moan start at least
				// 0.1 s after this one ends.
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 5f) + sndDelay);
			}
		}
	}
	
	/// <summary>
	/// Sets up a zombie that does not walk. It always uses variations[0], adds no nav agent or
	/// speed, and points an existing FS_ShadowSimple at the director's light. Update returns after
	/// the LOD step for such a zombie.
	/// </summary>
	public void InitHanging()
	{
		isHanging = true;
		currentVariation = variations[0];
		SetMyTexture();
		
		unseverablesList = new List<Collider>(unseverables);
		severedBodyParts = new List<Transform>();
		zombieSlice = GetComponent<ZombieSlice>();
		hackable = GetComponent<Hackable>();
		smr = GetComponent<SkinnedMeshRenderer>();
		
		Debug.Log("Set smr: " + smr);

		InitHackable();
		isInitted = true;
		
		animator = GetComponent<Animator>();
		FS_ShadowSimple shadow = GetComponent<FS_ShadowSimple>();
		if(shadow != null)
		{
			shadow.lightSource = Director.instance.directionalLight.gameObject;
			shadow.useLightSource = true;
		}
		
		InitBodyPartDamages();
	}
	
	/// <summary>
	/// Puts the variation's texture into "_MainTex" on each material. It then assigns the array
	/// back to the renderer so the change takes effect.
	/// </summary>
	private void SetMyTexture()
	{
		Debug.Log("Setting my texture");
		Material[] ms = gameObject.renderer.materials;
		
		for(int i = 0; i < ms.Length; i++)
		{
			Material m = ms[i];
			m.SetTexture("_MainTex", currentVariation.texture);
		}
		gameObject.renderer.materials = ms;
	}
	
	/// <summary>
	/// Gives a speed band per difficulty; the variation's own values replace it only where they are
	/// above 0. For example, Medium gives 2.4–3, and a Medium variation with minSpeed 2 and
	/// maxSpeed 0 gives 2–3. An unlisted difficulty gives 0–0 unless overridden.
	/// </summary>
	private void GetMinMaxSpeedForVariation(ZombieVariation zv, out float minSpeed, out float maxSpeed)
	{
		switch(zv.difficulty)
		{
			case ZombieDifficulty.Intro:
			minSpeed = 1.6f;
			maxSpeed = 1.9f;
			break;
			
			case ZombieDifficulty.Easy:
			minSpeed = 1.9f;
			maxSpeed = 2.4f;
			break;
			
			case ZombieDifficulty.Medium:
			minSpeed = 2.4f;
			maxSpeed = 3f;
			break;
			
			case ZombieDifficulty.Hard:
			minSpeed = 3f;
			maxSpeed = 3.6f;
			break;
			
			case ZombieDifficulty.VeryHard:
			minSpeed = 3.6f;
			maxSpeed = 5f;
			break;
			
			default:
			minSpeed = 0;
			maxSpeed = 0;
			break;
		}
		
		if(zv.minSpeed > 0)
		{
			minSpeed = zv.minSpeed;
		}
		
		if(zv.maxSpeed > 0)
		{
			maxSpeed = zv.maxSpeed;
		}
	}

	/// <summary>
	/// Full setup for a walking zombie. DoAddNavAgent is started before the agent exists, but its
	/// first wait of 1 s means navAgent is assigned by the time it is used. The agent only plans:
	/// updatePosition and updateRotation are false, and Update does the turning.
	/// </summary>
	public void InitWithVariation(ZombieVariation zv)
	{
		currentVariation = zv;
		SetMyTexture();
		
		unseverablesList = new List<Collider>(unseverables);
		severedBodyParts = new List<Transform>();
		zombieSlice = GetComponent<ZombieSlice>();
		hackable = GetComponent<Hackable>();
		
		// ShadowSize is divided by localScale.x; at scale 2 it is 1.
		SwiftShadow shadow = gameObject.AddComponent<SwiftShadow>();
		shadow.LayerMask = Director.instance.groundLayerMask;
		shadow.ShadowSize = 2f/transform.localScale.x;
		shadow.Color = new Color(0, 0, 0, 0.6f);
		shadow.LightVectorSource = SwiftShadow.LightVectorSourceEnum.StaticVector;
		shadow.LightVector = Vector3.down;
		shadow.CullInvisible = false;
		
		smr = GetComponent<SkinnedMeshRenderer>();
		
		Debug.Log("Set smr: " + smr);
		
		InitHackable();
		
		StartCoroutine(DoAddNavAgent(zv));
		
		navAgent = gameObject.AddComponent<NavMeshAgent>();
		
		float minSpeed, maxSpeed;
		GetMinMaxSpeedForVariation(zv, out minSpeed, out maxSpeed);
		
		// The speed is rolled once per zombie within the band. baseSpeed keeps that roll.
		navAgent.speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
		baseSpeed = navAgent.speed;
		
		navAgent.updatePosition = false;
		navAgent.updateRotation = false;

		// Radius and height are divided by localScale.x, so at scale 2 the radius is 0.15 and the
		// height 1. AdjustScale repeats this after a rescale.
		navAgent.radius = 0.3f/gameObject.transform.localScale.x;
		navAgent.acceleration = 8f;
		
		navAgent.angularSpeed = 120f;
		navAgent.stoppingDistance = 0f;
		
		navAgent.height = 2f/gameObject.transform.localScale.x;
		navAgent.baseOffset = 0f;
		
		navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		
		isInitted = true;
		
		animator = GetComponent<Animator>();
		
		InitBodyPartDamages();
		
		// "Idle" gets a value in 0–1. Range(0, 3) gives the integer 0, 1 or 2, so "WalkKind" is 0,
		// 0.5 or 1.
		animator.SetFloat("Idle", UnityEngine.Random.value);
		int walkKindRand = UnityEngine.Random.Range(0, 3);
		animator.SetFloat("WalkKind", walkKindRand/2f);
	}
	
	public bool IsCrawling()
	{
		return isCrawling;
	}
	
	/// <summary>
	/// Needs InitWithVariation to have run first, since both the nav agent and the SwiftShadow are
	/// created there.
	/// </summary>
	public void AdjustScale()
	{
		navAgent.radius = 0.3f/gameObject.transform.localScale.x;
		navAgent.height = 2f/gameObject.transform.localScale.x;
		
		GetComponent<SwiftShadow>().ShadowSize = 2f/transform.localScale.x;
	}
	
	/// <summary>
	/// After 1 s it disables the agent for 0.5 s and then enables it again.
	/// </summary>
	IEnumerator DoAddNavAgent(ZombieVariation zv)
	{
		yield return new WaitForSeconds(1);
		navAgent.enabled = false;
		yield return new WaitForSeconds(0.5f);
		navAgent.enabled = true;
	}
	
	public bool HasDifficulty(ZombieDifficulty zd)
	{
		for(int i = 0; i < variations.Length; i++)
		{
			if(variations[i].difficulty == zd)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public ZombieDifficulty GetDifficulty()
	{
		return currentVariation.difficulty;
	}
	
	/// <summary>
	/// Uses the first variation with difficulty zd. If none matches, it only logs, and the zombie
	/// stays uninitialized, so Update keeps returning early.
	/// </summary>
	public void InitWithDifficulty(ZombieDifficulty zd)
	{
		bool found = false;
		for(int i = 0; i < variations.Length; i++)
		{
			if(variations[i].difficulty == zd)
			{
				found = true;
				InitWithVariation(variations[i]);
				break;
			}
		}
		
		if(!found)
		{
			Debug.LogError("No variation with difficulty " + zd + " Found!");
		}
	}
	
	public void Init()
	{
		InitWithVariation(variations[0]);
	}
	
	/// <summary>
	/// Rolls the head damage needed to kill within a band per difficulty; for example, Easy gives
	/// 0.51–0.75. A variation dieDamage above 0 replaces the roll, and an unlisted difficulty gives
	/// 1.
	/// </summary>
	public float GetDieDamage()
	{
		float diff = 0;
		switch(currentVariation.difficulty)
		{
			case ZombieDifficulty.Intro:
			diff = UnityEngine.Random.Range(.4f,.4999f);
			break;
			
			case ZombieDifficulty.Easy:
			diff = UnityEngine.Random.Range(.51f,.75f);
			break;
			
			case ZombieDifficulty.Medium:
			diff = UnityEngine.Random.Range(.75f,1.21f);
			break;
			
			case ZombieDifficulty.Hard:
			diff = UnityEngine.Random.Range(1.1f,1.4f);
			break;
			
			case ZombieDifficulty.VeryHard:
			diff = UnityEngine.Random.Range(1.6f,2f);
			break;
			
			default:
			diff = 1;
			break;
		}
		
		if(currentVariation.dieDamage>0)
		{
			diff = currentVariation.dieDamage;
		}
		
		return diff;
	}
	
	private void InitBodyPartDamages()
	{
		float dieDamage = GetDieDamage();
		
		// The head is added without a null check. The head's slice threshold is 1, which is not
		// scaled by dieDamage; where dieDamage is higher it is dieDamage, so the head never severs
		// before the zombie dies.
		bodyPartDamages.Add (headColl, new BodyPartDamage(headColl, 0, Mathf.Max(1, dieDamage),dieDamage));
		
		// The torso's slice and die thresholds are both float.MaxValue, and the loop below does
		// not scale them.
		if(torsoColl!=null) bodyPartDamages.Add (torsoColl, new BodyPartDamage(torsoColl, 0, float.MaxValue));
		
		// Base limb thresholds run from 0.6 for arms and 0.8 for legs down to 0.2 for hands and
		// 0.25 for feet.
		if(rArmColl!=null) bodyPartDamages.Add (rArmColl, new BodyPartDamage(rArmColl, 0, unseverablesList.Contains(rArmColl)?(float.MaxValue):(0.6f)));
		if(rForearmColl!=null) bodyPartDamages.Add (rForearmColl, new BodyPartDamage(rForearmColl, 0, unseverablesList.Contains(rForearmColl)?(float.MaxValue):(0.4f)));
		if(rHandColl!=null) bodyPartDamages.Add (rHandColl, new BodyPartDamage(rHandColl, 0, unseverablesList.Contains(rHandColl)?(float.MaxValue):(0.2f)));
		
		if(lArmColl!=null) bodyPartDamages.Add (lArmColl, new BodyPartDamage(lArmColl, 0, unseverablesList.Contains(lArmColl)?(float.MaxValue):(0.6f)));
		if(lForearmColl!=null) bodyPartDamages.Add (lForearmColl, new BodyPartDamage(lForearmColl, 0, unseverablesList.Contains(lForearmColl)?(float.MaxValue):(0.4f)));
		if(lHandColl!=null) bodyPartDamages.Add (lHandColl, new BodyPartDamage(lHandColl, 0, unseverablesList.Contains(lHandColl)?(float.MaxValue):(0.2f)));
		
		if(rLegColl!=null) bodyPartDamages.Add (rLegColl, new BodyPartDamage(rLegColl, 0, unseverablesList.Contains(rLegColl)?(float.MaxValue):(0.8f)));
		if(rShinColl!=null) bodyPartDamages.Add (rShinColl, new BodyPartDamage(rShinColl, 0, unseverablesList.Contains(rShinColl)?(float.MaxValue):(0.5f)));
		if(rFootColl!=null) bodyPartDamages.Add (rFootColl, new BodyPartDamage(rFootColl, 0, unseverablesList.Contains(rFootColl)?(float.MaxValue):(0.25f)));
		
		if(lLegColl!=null) bodyPartDamages.Add (lLegColl, new BodyPartDamage(lLegColl, 0, unseverablesList.Contains(lLegColl)?(float.MaxValue):(0.8f)));
		if(lShinColl!=null) bodyPartDamages.Add (lShinColl, new BodyPartDamage(lShinColl, 0, unseverablesList.Contains(lShinColl)?(float.MaxValue):(0.5f)));
		if(lFootColl!=null) bodyPartDamages.Add (lFootColl, new BodyPartDamage(lFootColl, 0, unseverablesList.Contains(lFootColl)?(float.MaxValue):(0.25f)));
		
		// Scales every limb threshold by dieDamage; with dieDamage 0.6, an arm slices at 0.36 and
		// a hand at 0.12. Unseverable limbs stay far above any reachable damage.
		foreach(BodyPartDamage part in bodyPartDamages.Values)
		{
			if(part.coll!=headColl && part.coll != torsoColl)
			{
				part.sliceDamage *= dieDamage;
			}
		}
	}
	
	/// <summary>
	/// Needs a head entry in the table, which any init call adds.
	/// </summary>
	public float GetCurrentHeadDamage()
	{
		return bodyPartDamages[headColl].currDamage;
	}
	
	public float GetDeadHeadDamage()
	{
		return bodyPartDamages[headColl].dieDamage;
	}
	
	/// <summary>
	/// Looks up every limb by key, so it needs all thirteen collider fields assigned. A field left
	/// null is skipped at init, and the lookup would then throw.
	/// </summary>
	public bool IsAnyNonHeadshots()
	{
		if(
			bodyPartDamages[torsoColl].currDamage>0
			|| bodyPartDamages[rArmColl].currDamage>0
			|| bodyPartDamages[rForearmColl].currDamage>0
			|| bodyPartDamages[rHandColl].currDamage>0
			|| bodyPartDamages[lArmColl].currDamage>0
			|| bodyPartDamages[lForearmColl].currDamage>0
			|| bodyPartDamages[lHandColl].currDamage>0
			|| bodyPartDamages[rLegColl].currDamage>0
			|| bodyPartDamages[rShinColl].currDamage>0
			|| bodyPartDamages[rFootColl].currDamage>0
			|| bodyPartDamages[lLegColl].currDamage>0
			|| bodyPartDamages[lShinColl].currDamage>0
			|| bodyPartDamages[lFootColl].currDamage>0
		)
		{
			return true;
		}
		
		return false;
	}
	
	public ZombieDamageBar GetDamageBar()
	{
		return damageBar;
	}
	
	/// <summary>
	/// Collects the head and the limbs but not the torso, in a fixed order. GotShot matches hit
	/// transforms against this array, so a torso hit never slices.
	/// </summary>
	private void InitHackable()
	{
		List<Transform> ts = new List<Transform>();
		if(headColl != null)
		{
			ts.Add(headColl.transform);
		}
		if(rArmColl != null)
		{
			ts.Add(rArmColl.transform);
		}
		if(rForearmColl != null)
		{
			ts.Add(rForearmColl.transform);
		}
		if(rHandColl != null)
		{
			ts.Add(rHandColl.transform);
		}
		if(lArmColl != null)
		{
			ts.Add(lArmColl.transform);
		}
		if(lForearmColl != null)
		{
			ts.Add(lForearmColl.transform);
		}
		if(lHandColl != null)
		{
			ts.Add(lHandColl.transform);
		}
		if(rLegColl != null)
		{
			ts.Add(rLegColl.transform);
		}
		if(rShinColl != null)
		{
			ts.Add(rShinColl.transform);
		}
		if(rFootColl != null)
		{
			ts.Add(rFootColl.transform);
		}
		if(lLegColl != null)
		{
			ts.Add(lLegColl.transform);
		}
		if(lShinColl != null)
		{
			ts.Add(lShinColl.transform);
		}
		if(lFootColl != null)
		{
			ts.Add(lFootColl.transform);
		}
		
		hackable.severables = ts.ToArray();
	}

	public void StartOfficially ()
	{

	}
	
	void Update ()
	{
		if(!isInitted)
		{
			return;
		}
		
		// LOD
		if(lods != null && lods.Length > 0 && !isShot && smr)
		{
			// While visible, the mesh follows the FOV-scaled distance. Off screen it drops to the
			// last LOD. Once isShot is set, the mesh is never switched again.
			if(smr.isVisible)
			{
				float dist = CalcLODDistance();

				// If the distance falls in no range, the current mesh is kept.
				for(int i = 0; i < lods.Length; i++)
				{
					if(dist <= lods[i].maxDist && dist >= lods[i].minDist)
					{
						if(smr.sharedMesh != lods[i].mesh)
						{
							smr.sharedMesh = lods[i].mesh;
						}
						break;
					}
				}
			}
			else
			{
				if(smr.sharedMesh != lods[lods.Length-1].mesh)
				{
					smr.sharedMesh = lods[lods.Length-1].mesh;
				}
			}
		}
		
		if(isHanging)
		{
			return;
		}
		
		// The 1.7 s smoothing eases the animation into and out of a stun rather than snapping.
		if(isStopped)
		{
			currSpeed = Mathf.SmoothDamp(currSpeed, 0, ref currVel, 1.7f);
		}
		else
		{
			currSpeed = Mathf.SmoothDamp(currSpeed, navAgent.desiredVelocity.magnitude, ref currVel, 1.7f);
		}
			
		// Below 0.03 the zombie keeps its heading.
		if(currSpeed > 0.03f)
		{
			Vector3 targetPos ;
			if( hasValidPath || Vector3.Distance(transform.position, Director.instance.playerCamera.transform.position)>10 )
			{
				targetPos = navAgent.steeringTarget;
			}
			else
			{
				targetPos = Director.instance.playerCamera.transform.position;
			}
			
			Quaternion rot = Quaternion.LookRotation(targetPos - transform.position);

			// The turn rate grows with the cube of speed. At currSpeed 1.5, frac is 0.5 and t =
			// 0.125 × 0.2 = 0.025 per frame. When crawling, t = 1.25, which Slerp clamps to 1, so
			// the zombie faces the target at once.
			float frac = Mathf.InverseLerp(0, 3, currSpeed);
			
			float turnStrength = 0.2f;
			if(isCrawling)
			{
				turnStrength = 10f;
			}
			
			Quaternion targetRot = Quaternion.Slerp(transform.rotation, rot, frac*frac*frac*turnStrength);
			
			transform.rotation = targetRot;
		}
		
		#region should die
		if(!isDead)
		{
			// Falling below y 57 in the Treehouse setting, or below -100 anywhere, kills the
			// zombie. The same sequence is used for a killing headshot: set the ragdoll bone,
			// report the death, sever at ragdollJoint, destroy the first piece and keep the second
			// in container.deadParts.
			if((transform.position.y < 57f && MenuDirector.instance.GetCurrentMission().setting.levelName.Equals(ZombieSetting.Treehouse)) || transform.position.y < -100f)
			{
				GetComponent<ToRagdollOrNot>().bones = new Transform[]{ragdollJoint};
				isDead = true;
				ZombieManager.instance.DieZombie(this);
				GameObject[] results = LimbHacker.instance.severByJoint(gameObject, ragdollJoint.gameObject.name, 0);
				
				DestroyImmediate(results[0]);
				container.deadParts.Add(results[1]);
			
				return;
			}
		}
		#endregion
		
		animator.SetFloat("Locomotion", currSpeed);
	}
	
	/// <summary>
	/// Divides the distance by 50/fov, which is the same as multiplying it by fov/50. At fov 25, a
	/// zombie 20 units away counts as 10, so zoomed-in views pick nearer LODs. A missing camera
	/// gives 10.
	/// </summary>
	private float CalcLODDistance()
	{
		Camera cam = Director.instance.GetGameCamera();
		
		if(cam == null)
		{
			return 10;
		}
		
		float fov = cam.fieldOfView;
		float fovMod = 50f/fov;
		
		float dist = Vector3.Distance(cam.transform.position, (transform.position)) / fovMod;
		
		return dist;
	}
	
	/// <summary>
	/// The flag makes later calls no-ops, so only one chase sequence ever starts per zombie.
	/// </summary>
	public void AttackPlayer(float delay = 0.3f)
	{
		if(isAttacking)
		{
			return;
		}
			
		StartCoroutine(DoAttackPlayer(delay));
		isAttacking = true;
	}
	
	/// <summary>
	/// Waits between delay and twice delay. Then, unless the zombie is shot or hanging, it leaves
	/// the eating pose or crossfades to locomotion, roars, paths to the camera and starts the
	/// follow loop. currDestination is stored at y 0, while the follow loop compares against points
	/// 1.4 below the camera.
	/// </summary>
	IEnumerator DoAttackPlayer(float delay)
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(delay, delay*2));

		if(!isShot&&!isHanging)
		{
			if(isEating)
			{
				animator.CrossFade("StopEating", 0.01f);
				isEating = false;
			}
			else
			{
				animator.CrossFade("Locomotion", 0.1f);
			}
		}
		
		PlaySound(ZombieSound.Rage);
		
		if(gameObject && gameObject.activeInHierarchy && !isHanging)
		{
			navAgent.SetDestination(Director.instance.playerCamera.transform.position);
			Vector3 dest = Director.instance.playerCamera.transform.position;
			dest.y = 0;
			currDestination = dest;
			
			StartCoroutine(DoKeepFollowing());
		}
	}
	
	/// <summary>
	/// Needs an init call first, since severedBodyParts is null until then. An unmapped part gives
	/// a null collider here.
	/// </summary>
	public bool IsBodyPartSevered(BodyPart part)
	{
		if(severedBodyParts.Contains(ColliderForBodyPart(part).transform))
		{
			return true;
		}
		return false;
	}
	
	private Collider ColliderForBodyPart(BodyPart b)
	{
		switch(b)
		{
			case BodyPart.Head:
			return headColl;
			
			case BodyPart.LeftArm:
			return lArmColl;
			
			case BodyPart.LeftFoot:
			return lFootColl;
			
			case BodyPart.LeftForearm:
			return lForearmColl;
			
			case BodyPart.LeftHand:
			return lHandColl;
			
			case BodyPart.LeftLeg:
			return lLegColl;
			
			case BodyPart.LeftShin:
			return lShinColl;
			
			case BodyPart.RightArm:
			return rArmColl;
			
			case BodyPart.RightFoot:
			return rFootColl;
			
			case BodyPart.RightForearm:
			return rForearmColl;
			
			case BodyPart.RightHand:
			return rHandColl;
			
			case BodyPart.RightLeg:
			return rLegColl;
			
			case BodyPart.RightShin:
			return rShinColl;
			
			case BodyPart.Torso:
			return torsoColl;
			
			default:
			Debug.LogError("No collider found for body part: " + b);
			return null;
		}
	}
	
	/// <summary>
	/// The power argument is replaced by the weapon's power divided by 100. Damage goes only to
	/// colliders in bodyPartDamages; other hits fall through to a hit reaction. A dead zombie
	/// ignores shots.
	/// </summary>
	public void GotShot(RaycastHit hit, Ray r, float power = 2)
	{
		if(isDead)
		{
			return;
		}
		
		PlaySound(ZombieSound.Hurt);
		
		ZombieManager.instance.StartCoroutine(
			ZombieManager.instance.DoPlaySoundWithDelay(
				ZombieManager.instance.zombieBulletSplat[UnityEngine.Random.Range(0, ZombieManager.instance.zombieBulletSplat.Length)], 
				hit.point,
				0.01f)
		);
		
		power = InGameWeaponManager.instance.GetAttributes().power / 100;
		
		BodyPartDamage part = null;
		if(bodyPartDamages.ContainsKey(hit.collider))
		{
			part = bodyPartDamages[hit.collider];
			part.currDamage += power;
			
			// Because the head slice threshold is max(1, dieDamage), head damage passes three
			// stages: a damage bar, then a ragdoll death, then a slice. For example, with
			// dieDamage 0.6 and currDamage 0.3, the bar shows 1 − 0.3/0.6 = 0.5.
			if(hit.collider == headColl && part.currDamage < part.dieDamage)
			{
				ZombieDamageBar bar = NGUITools.AddChild(ZombieManager.instance.damageBarPanel, ZombieManager.instance.zombieDamageBarPrefab.gameObject).GetComponent<ZombieDamageBar>();
				bar.Show(this, 1f-(part.currDamage/part.dieDamage), 10);
				
				damageBar = bar;
			}
			else if(hit.collider == headColl && part.currDamage >= part.dieDamage && part.currDamage < part.sliceDamage)
			{
				// Head damage at or above dieDamage but below the slice threshold kills the zombie
				// and ends it as a ragdoll without a slice.
				GetComponent<ToRagdollOrNot>().bones = new Transform[]{ragdollJoint};
				isDead = true;
				ZombieManager.instance.DieZombie(this);
				GameObject[] results = LimbHacker.instance.severByJoint(gameObject, ragdollJoint.gameObject.name, 0);
				
				DestroyImmediate(results[0]);
				container.deadParts.Add(results[1]);
				
				return;
			}
		}
		
		// Set even for hits that do no damage, which stops LOD switching from here on.
		isShot = true;
		
		bool found = false;
		if(part!=null)
		{
			// Slicing needs the hit transform to be in hackable.severables, which InitHackable
			// fills.
			if(part.currDamage >= part.sliceDamage)
			{
				foreach(Transform t in hackable.severables)
				{
					if(hit.collider.transform.Equals(t))
					{
						found = true;
						
						// Slicing off the head kills the zombie. For a hanging zombie it also
						// drops the rope and completes the last tutorial step.
						if(t.Equals(headColl.transform))
						{
							isDead = true;
							ZombieManager.instance.DieZombie(this);
							
							if(isHanging)
							{
								GetComponent<HangingZombie>().LetRopeDrop();
								
								TutorialManager.instance.CompletedStep(TutorialStep.AllDone);
							}
						}
						
						// Arms get 0.33 and legs 0.3; all other parts pass 0 to Slice.
						float rootToTip = 0;
						
						if(t.Equals(rArmColl.transform) || t.Equals(lArmColl.transform) )
						{
							rootToTip = 0.33f;
						}
						else if(t.Equals(rLegColl.transform) || t.Equals(lLegColl.transform) )
						{
							rootToTip = 0.3f;
						}
						
						Debug.Log("Slicing with root to tip: " + rootToTip);
						
						severedBodyParts.Add(t);
						
						if(!isDead)
						{
							TutorialManager.instance.CompletedStep(TutorialStep.ShotBodyPart);
						}
						
						// Only a severed head can ragdoll, and then on about half the rolls.
						bool willRagdoll = t.Equals(headColl.transform);
						if(willRagdoll)
						{
							willRagdoll = UnityEngine.Random.Range(0f, 1f) >= 0.5f;
						}
						zombieSlice.Slice(t, rootToTip, t.Equals(headColl.transform), willRagdoll);
						
						CheckFall(hit, r, t);

						break;
					}
				}
			}
		}
		
		// A plain hit reaction plays only when nothing was sliced and the zombie is neither
		// crawling nor hanging.
		if(!found && !isCrawling && !isHanging)
		{
			Debug.Log("Setting hit1");
			GotHit(hit, r);
		}
		
		// Every shot starts a stun, including the first head hit that only shows the damage bar.
		StartCoroutine(DoStopForASec(1.5f, power));
		
		// A hanging zombie also gets pushed by the physics force in HangingZombie.
		if(isHanging)
		{
			GetComponent<HangingZombie>().GotShot(hit, r, power);
		}
	}
	
	/// <summary>
	/// Picks "HitKind" from the hit collider and the angle between the shot's direction and the
	/// zombie's facing. An angle near 180 means the shot came from in front. For level vectors,
	/// |cross.y| is the sine of that angle, so |cross.y| &lt; 0.5 means within 30° of straight on
	/// or straight behind.
	/// </summary>
	private void GotHit(RaycastHit hit, Ray r)
	{
	Vector3 cross = Vector3.Cross(r.direction, transform.forward);
		Debug.Log("Cross y: " + cross.y);
		
		float angle = Vector3.Angle(r.direction, transform.forward);
		
		// A head hit from roughly in front (over 130°) returns early with kind 1.
		if(hit.collider.Equals(headColl) && angle > 130)
		{
			animator.SetFloat("HitKind", 1f);
			animator.SetTrigger("Hit");
			return;
		}
			
		if(hit.collider.Equals(torsoColl))
		{
			if(hit.point.y < torsoColl.gameObject.transform.position.y && angle > 110)
			{
				animator.SetFloat("HitKind", 0.857f);
				animator.SetTrigger("Hit");
				return;
			}
		}
		
		if(hit.collider.Equals(rArmColl))
		{
			if(angle > 110)
			{
				animator.SetFloat("HitKind", 0.714f);
				animator.SetTrigger("Hit");
				return;
			}
		}
		
		if(hit.collider.Equals(lArmColl))
		{
			if(angle > 110)
			{
				animator.SetFloat("HitKind", 0.571f);
				animator.SetTrigger("Hit");
				return;
			}
		}
		
		
		// The sign of cross.y picks the side. For example, a side shot with cross.y 0.8 gives
		// 0.428, and -0.8 gives 0.2857.
		if(cross.y > 0)
		{
			if(cross.y < 0.5f)
			{
				Debug.Log("Hit right front or back");
				if(angle<45)
				{
					animator.SetFloat("HitKind", 0.143f);
				}
				else
				{
					animator.SetFloat("HitKind", 0f);
				}
			}
			else
			{
				Debug.Log("Hit right");
				animator.SetFloat("HitKind", 0.428f);
			}
		}
		else
		{
			if(cross.y > -0.5f)
			{
				Debug.Log("Hit left front or back");
				if(angle<45)
				{
					animator.SetFloat("HitKind", 0.143f);
				}
				else
				{
					animator.SetFloat("HitKind", 0f);
				}
			}
			else
			{
				Debug.Log("Hit left");
				animator.SetFloat("HitKind", 0.2857f);
			}
		}
		
		animator.SetTrigger("Hit");
	}
	
	/// <summary>
	/// Range(0, 2) on integers gives 0 or 1. isEating makes DoAttackPlayer crossfade to
	/// "StopEating".
	/// </summary>
	public void Eat()
	{
		animator.SetFloat("EatKind", UnityEngine.Random.Range(0, 2));
		
		StartCoroutine(DoEat());
		isEating = true;
	}
	
	IEnumerator DoEat()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.5f));
		animator.CrossFade("Eat", UnityEngine.Random.Range(0.1f, 0.33f));
	}
	
	/// <summary>
	/// Slicing any leg part makes the zombie crawl, and isCrawling is never cleared. Other slices
	/// play a hit reaction unless it already crawls.
	/// </summary>
	private void CheckFall(RaycastHit hit, Ray r, Transform t)
	{
		if(isHanging)
		{
			return;
		}
		
		if(t.Equals(lFootColl.transform) || t.Equals(lShinColl.transform) || t.Equals(lLegColl.transform) ||
			t.Equals(rFootColl.transform) || t.Equals(rShinColl.transform) || t.Equals(rLegColl.transform))
		{
			animator.SetFloat("CrawlKind", UnityEngine.Random.Range(0, 2));
			animator.CrossFade("crawl", 0.3f);
			isCrawling = true;
			
			animator.SetBool("Crawling", true);
		}
		else if(!isCrawling)
		{
			Debug.Log("Setting hit");
			GotHit(hit, r);
		}
	}
	
	/// <summary>
	/// Adds an AudioSource to the head on first use. A hanging zombie plays a hang sound whatever
	/// snd asks for. Returns the clip length, or 0 for no clip, which the moan loop adds to its
	/// wait.
	/// </summary>
	private float PlaySound(ZombieSound snd)
	{
		if(headColl.gameObject.audio == null)
		{
			headColl.gameObject.AddComponent<AudioSource>();
		}
		
		if(isHanging)
		{
			AudioClip clip = MenuDirector.instance.hangSounds[UnityEngine.Random.Range(0, MenuDirector.instance.hangSounds.Length)];
			headColl.audio.PlayOneShot(clip);
			return clip.length;
		}
		else
		{
			AudioClip clip = null;
			
			if(snd == ZombieSound.Attack)
			{
				clip = ZombieManager.instance.zombieAttack[UnityEngine.Random.Range(0, ZombieManager.instance.zombieAttack.Length)];
			}
			else if(snd == ZombieSound.Hurt)
			{
				clip = ZombieManager.instance.zombieHurt[UnityEngine.Random.Range(0, ZombieManager.instance.zombieHurt.Length)];
			}
			else if(snd == ZombieSound.Moan)
			{
				clip = ZombieManager.instance.zombieMoan[UnityEngine.Random.Range(0, ZombieManager.instance.zombieMoan.Length)];
			}
			else if(snd == ZombieSound.Rage)
			{
				clip = ZombieManager.instance.zombieRage[UnityEngine.Random.Range(0, ZombieManager.instance.zombieRage.Length)];
			}
			
			headColl.audio.PlayOneShot(clip);
			
			if(clip != null)
			{
				return clip.length;
			}
			else
			{
				return 0;
			}
		}
	}
	
	/// <summary>
	/// Counts stuns still running, so overlapping stuns keep the zombie stopped until the last one
	/// ends.
	/// </summary>
	private int numStops = 0;
	
	IEnumerator DoStopForASec(float t, float power)
	{
		isStopped = true;
		numStops++;
		
		// Each stun cuts the speed, and the cut stays after the wait; only isStopped is reset. For
		// example, on Easy with power 1, Lerp(1, 0.82, 0.5) = 0.91, so the speed is multiplied by
		// 0.82 × 0.91 ≈ 0.746. An unlisted difficulty leaves the speed unchanged.
		if(navAgent)
		{
		switch(GetDifficulty())
		{
			case ZombieDifficulty.Intro:
			navAgent.speed *= (.8f * Mathf.Lerp(1, 0.8f, power/2));
			break;
			
			case ZombieDifficulty.Easy:
			navAgent.speed *= (.82f * Mathf.Lerp(1, 0.82f, power/2));
			break;
			
			case ZombieDifficulty.Medium:
			navAgent.speed *= (.9f * Mathf.Lerp(1, 0.9f, power/2));
			break;
			
			case ZombieDifficulty.Hard:
			navAgent.speed *= (.9f * Mathf.Lerp(1, 0.9f, power/2));
			break;
			
			case ZombieDifficulty.VeryHard:
			navAgent.speed *= (.9f * Mathf.Lerp(1, 0.9f, power/2));
			break;
		}
		}
		
		// Lerp clamps power/2 to 0–1, so the stop lasts from t to 1.5t; with t 1.5 and power 1,
		// that is 1.875 s.
		yield return new WaitForSeconds(t * Mathf.Lerp(1f, 1.5f, power/2f));
		
		// Only the last stun still running lets the zombie go again.
		numStops--;
		if(numStops == 0)
		{
			isStopped = false;
		}
	}
	
	/// <summary>
	/// Every 0.5 s it re-paths toward the player and attacks when the head is within 2 units.
	/// </summary>
	IEnumerator DoKeepFollowing()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			
			if(!isDead && gameObject && gameObject.activeInHierarchy && navAgent && !isHanging && MenuDirector.instance.IsGameActive())
			{
				// The target is 1.4 below the camera.
				Vector3 dest = Director.instance.playerCamera.transform.position;
				dest.y -= 1.4f;
				
				// It re-paths only when the target has moved more than 0.5, which limits
				// SetDestination calls.
				if(Vector3.Distance(dest, currDestination) > .5f)
				{
					currDestination = dest;
					Debug.Log("Setting navagent destination: " + dest);
					hasValidPath = navAgent.SetDestination(dest);
				}
				
				// Ends of the loop: the loop never ends while the living object lives, even when
				// the game is inactive. The middle branch still lets a nearby zombie attack when
				// the game is inactive, but it skips re-pathing. The loop ends when the zombie is
				// dead, or the object is gone, inactive, has no agent, or is hanging.
				if(Vector3.Distance(headColl.transform.position, Director.instance.playerCamera.transform.position) < 2)
				{
					// ZombieAttack is reported on every tick the zombie is in range, while the
					// attack animation is limited by isAttackingNow and by crawling.
					Director.instance.inGameControls.ZombieAttack(this);
					
					if(!isCrawling && !isAttackingNow)
					{
						// "AttackKind" takes 0, 0.5 or 1.
						int randAttackInt = UnityEngine.Random.Range(0, 3);
						animator.SetFloat("AttackKind", randAttackInt/2f);
						animator.SetTrigger("attack");
						
						PlaySound(ZombieSound.Attack);
						
						isAttackingNow = true;
						StartCoroutine(DoStopAttackingNow());
					}
				}
			}
			else if(!isDead && gameObject && gameObject.activeInHierarchy && navAgent && !isHanging)
			{
				if(Vector3.Distance(headColl.transform.position, Director.instance.playerCamera.transform.position) < 2 && !isCrawling && !isAttackingNow)
				{
					int randAttackInt = UnityEngine.Random.Range(0, 3);
					animator.SetFloat("AttackKind", randAttackInt/2f);
					animator.SetTrigger("attack");
					
					PlaySound(ZombieSound.Attack);
					
					isAttackingNow = true;
					StartCoroutine(DoStopAttackingNow());
				}
			}
			else
			{
				break;
			}
		}
	}
	
	IEnumerator DoStopAttackingNow()
	{
		yield return new WaitForSeconds(2);
		isAttackingNow = false;
	}
}
