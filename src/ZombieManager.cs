/*
 * Spawns zombies for a mission, tracks each under a random integer ID in a dictionary of
 * containers, judges the mission's constraints every frame until it succeeds or fails, and paints
 * bullet wounds into per-zombie render textures. Spawning samples random points in a ring and view
 * arc around a start point and keeps only those whose downward raycast hits the T4MObj layer and
 * that reach the start on the NavMesh, unless the setting is a platform. A pool of 16 wound
 * canvases is handed out when a zombie is registered and freed by the once-a-second cleanup of the
 * dead. One camera is shared by the wound clearing loop and the bullet mark coroutine. Start must
 * have filled the pool before any zombie is registered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// A pooled render texture that a zombie's bullet marks are drawn into; isUsed is set when
/// GetUnusedWoundCanvas hands it out and cleared by CleanUpTheDead once the owner's entry is
/// removed.
/// </summary>
public class WoundCanvas
{
	public RenderTexture renderTexture;
	public bool isUsed;
	public WoundCanvas(RenderTexture rt)
	{
		this.renderTexture = rt;
	}
}

/// <summary>
/// Per-zombie record kept in ZombieManager.zombies: the zombie, the severed or exploded pieces to
/// destroy later, the time of death and its wound canvas.
/// </summary>
public class ZombieContainer
{
	public int zombieID;
	public Zombie zombie;
	public List<GameObject> deadParts;
	public float initTime;
	/// <summary>
	/// Stays -1 while alive; CleanUpTheDead only acts on values above 0, which DieZombie sets.
	/// </summary>
	public float dieTime;
	public WoundCanvas woundCanvas;
	
	public ZombieContainer(int zid, Zombie z, WoundCanvas wc)
	{
		this.zombieID = zid;
		this.zombie = z;
		// The back link lets other code reach this record from the zombie, as DieZombie does for
		// the ID and ZombieSlice does to add cut parts.
		zombie.container = this;
		this.deadParts = new List<GameObject>();
		initTime = Time.time;
		dieTime = -1;
		this.woundCanvas = wc;
		
		// Every material of the zombie's renderer samples this canvas as _BulletRenderTex, so
		// marks drawn into the texture show up on this zombie.
		Material[] mats = zombie.renderer.materials;
		
		for(int i = 0; i<mats.Length; i++)
		{
			mats[i].SetTexture("_BulletRenderTex", wc.renderTexture);
		}
		
		
	}
}



public class ZombieManager : MonoBehaviour {

/// <summary>
/// Singleton set by the first Awake; ZombieSlice and PlaySplatAudio reach the manager through it.
/// </summary>
static public ZombieManager instance;
	
	public Transform zombieRoot;
	public ZombieDamageBar zombieDamageBarPrefab;
	
	public Zombie[] zombiePrefabs;
	
	public AudioClip[] zombieMoan;
	public AudioClip[] zombieRage;
	public AudioClip[] zombieAttack;
	public AudioClip[] zombieHurt;
	public AudioClip[] zombieBulletSplat;
	
	public AudioClip bodyHitFloorSound;
	
	public GameObject zombieBulletRenderer;
	public Camera zombieBulletRendererCamera;
	public GameObject damageBarPanel;
	public GameObject bulletTexPrefab;
	
	public GameObject bulletTexParent;
	
	public GameObject bloodMistCone;
	
	public ParticleSystem bloodExplosion;
	public GameObject gorePrefab;
	
	public GameObject headExplodePrefab;
	
	Mission currentMission;
	float missionStartTime;
	
	/// <summary>
	/// Shared scratch mesh that ShootZombie bakes each shot's skinned pose into; created once in
	/// Awake.
	/// </summary>
	static Mesh staticMesh;
	/// <summary>
	/// Counts every zombie registered by AddZombie and AddHangingZombie; KillNumZombies subtracts
	/// the living count from it.
	/// </summary>
	int startNumZombies;
	
	/// <summary>
	/// Canvases waiting for one frame of camera rendering before use; DoClearWoundTextures drains
	/// one per frame.
	/// </summary>
	Queue<WoundCanvas> clearWoundQueue = new Queue<WoundCanvas>();
	/// <summary>
	/// Fixed pool of 16 canvases, so at most 16 zombies can hold a canvas of their own at once.
	/// </summary>
	WoundCanvas[] woundCanvases = new WoundCanvas[16];
	/// <summary>
	/// The extent in UI units that UV 0 to 1 is mapped onto in DoAddBulletMark.
	/// </summary>
	float bulletRTSize = 0;
	
	/// <summary>
	/// Time of the first LimitedAmmo failure; 0 means none yet, and DoCheckDone grants a 2 second
	/// grace from it.
	/// </summary>
	float failedAmmoTime = 0;
	
	/// <summary>
	/// Entries stay after death until CleanUpTheDead removes them, so the count can exceed the
	/// living count.
	/// </summary>
	Dictionary<int, ZombieContainer> zombies = new Dictionary<int, ZombieContainer>();
	
	void Awake()
	{
		// Only the first manager sets the singleton, the scratch mesh, bulletRTSize and the
		// clearing loop.
		if(ZombieManager.instance == null)
		{
			ZombieManager.instance = this;
			ZombieManager.staticMesh = new Mesh();
			
			GameObject tmp = GameObject.Instantiate(headExplodePrefab) as GameObject;
			Destroy(tmp);
			
			// Half the UIRoot manual height; a manualHeight of 512 gives 256.
			bulletRTSize = (zombieBulletRenderer.GetComponent<UIRoot>().manualHeight/2f);
			
			// The clearing loop starts before Start builds the canvases and idles until something
			// is enqueued.
			StartCoroutine(DoClearWoundTextures());
			
		}
	}
	
	void InitWoundCanvases()
	{
		// Each slot gets its own 128 by 128 texture with no depth buffer and bilinear filtering.
		for(int i = 0; i<woundCanvases.Length; i++)
		{
			RenderTexture rt = new RenderTexture(128, 128, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
			rt.filterMode = FilterMode.Bilinear;
			woundCanvases[i] = new WoundCanvas(rt);
			
		}
		
	}
	
	/// <summary>
	/// Linear scan for the first free canvas, which is marked used before it is returned. If none
	/// is free, index stays 0, an error is logged and canvas 0 is handed out while still in use
	/// elsewhere.
	/// </summary>
	WoundCanvas GetUnusedWoundCanvas()
	{
		int index = 0;
		bool found = false;
		for(int i = 0; i<woundCanvases.Length; i++)
		{
			if(!woundCanvases[i].isUsed)
			{
				index = i;
				found = true;
				break;
			}
		}
		if(!found)
		{
			Debug.LogError("Error, no unused woundCanveses");
		}
		woundCanvases[index].isUsed = true;
		return woundCanvases[index];
	}
	
	IEnumerator Start()
	{
		// Canvases must exist before StartWithMission or AddZombie call GetUnusedWoundCanvas,
		// which reads these entries.
		this.InitWoundCanvases();
		
		zombieBulletRenderer.SetActive(true);
		
		// Cleanup of the dead begins one frame after the renderer is activated.
		yield return null;
		
		StartCoroutine(DoCleanUpTheDeadPeriodically());
	}
	
	/// <summary>
	/// Tests whether randPt's direction, in degrees counterclockwise from the x axis, lies within
	/// rotRange centred on yRotStart. yRotStart is folded into -180 to 180 once and the window is
	/// compared as is, so yRotStart 90 with rotRange 60 accepts 60 through 120 degrees.
	/// </summary>
	bool IsInView(Vector2 randPt, float yRotStart, float rotRange)
	{
		float pointAngle = Mathf.Atan2(randPt.y, randPt.x) * Mathf.Rad2Deg;
		if(pointAngle < -180)
		{
			pointAngle += 360;
		}
		if(yRotStart < -180)
		{
			yRotStart += 360;
		}
		if(pointAngle > 180)
		{
			pointAngle -= 360;
		}
		if(yRotStart > 180)	
		{
			yRotStart -= 360;
		}
		
		float min = yRotStart - rotRange/2;
		float max = yRotStart + rotRange/2;
		
		if(pointAngle >= min && pointAngle <= max)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Rejection sampling: randPt is uniform in the unit disc and scaled by maxDistance, so a
	/// candidate's distance is its length times maxDistance, and with 10 and 30 samples shorter
	/// than one third are dropped. yRotStart is a Unity yaw, clockwise from +z, so 90 minus it
	/// gives the x-axis angle IsInView expects; yaw 0 becomes 90, the +z direction.
	/// </summary>
	Vector3 GetZombieSpawnSpot(Vector3 startPt, float yRotStart = 0, float rotRange = 60, float minDistance = 10, float maxDistance = 30, bool isPlatform = false)
	{
		bool found = false;
		int numTries = 0;
		int targLayer = LayerMask.NameToLayer("T4MObj");
		while(!found)
		{
			numTries++;
			// After 10000 tries found becomes true but this pass still runs; if it does not
			// return, the loop ends and Vector3.zero is returned with an error.
			if(numTries > 10000)
			{
				found = true;
			}
			
			Vector2 randPt = UnityEngine.Random.insideUnitCircle;
			
			Vector2 flatStart = new Vector2(startPt.x, startPt.z);
			
			Vector2 candidate = (randPt * maxDistance) + flatStart;
			
			float d = Vector2.Distance(candidate, flatStart);
			
			if(d < minDistance)
			{
				continue;
			}
			if(!IsInView(randPt, 90-yRotStart, rotRange))
			{
				continue;
			}
			
			// The ray starts 30 units above the start height and reaches 1000 units down; hits on
			// other layers fall through to the next try.
			Ray r = new Ray(new Vector3(candidate.x, startPt.y + 30, candidate.y), Vector3.down);
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(r, out hit, 1000))
			{
				if(hit.collider.gameObject.layer == targLayer)
				{
					Debug.LogWarning("Hit T4MObj " + isPlatform);
					//IF WE CAN FIND A PATH TO THIS POINT, GO FOR IT
					NavMeshHit navHit = new NavMeshHit();
					
					NavMeshPath navPath = new NavMeshPath();
					
					// Snaps to the NavMesh within 5 units using area mask 1; the path back to the
					// start must be complete, a check skipped when isPlatform is set.
					if(NavMesh.SamplePosition(hit.point, out navHit, 5, 1))
					{
						if(NavMesh.CalculatePath(navHit.position, startPt, 1, navPath) || isPlatform)
						{
							if(isPlatform || navPath.status == NavMeshPathStatus.PathComplete)
							{
								List<Zombie> living = GetLivingZombies();
								bool isTooClose = false;
								for(int i = 0; i<living.Count; i++)
								{
									// A spot within 1.5 units of any living zombie is rejected and
									// sampling continues.
									if(Vector3.Distance(living[i].gameObject.transform.position, navHit.position) < 1.5f)
									{
										isTooClose = true;
									}
								}
								
								if(!isTooClose)
								{
									// Lifted 0.5 above the NavMesh; AddZombie puts its gore 0.55
									// below this, so 0.05 below the NavMesh point.
									return navHit.position + new Vector3(0, 0.5f, 0);
								}
								else
								{
									Debug.LogWarning("zombie too close to another");
								}
							}
						}
					}
				}
			}
			else
			{
				continue;
			}
		}
		Debug.LogError("Coludn't find spawn point");
		return Vector3.zero;
	}
	
	/// <summary>
	/// Integer Random.Range excludes the upper bound, so IDs fall in 1 to int.MaxValue minus 1 and
	/// are redrawn until no key matches; 0 is never issued.
	/// </summary>
	int GetNewZombieID()
	{
		bool found = false;
		int id = 0;
		while(!found)
		{
			id = UnityEngine.Random.Range(1, int.MaxValue);
			if(!this.zombies.ContainsKey(id))
			{
				found = true;	
			}
		}	
		return id;
	}
	
	Zombie GetZombiePrefabWithDifficulty(ZombieDifficulty zd)
	{
		List<Zombie> matching = new List<Zombie>();
		for(int i = 0; i<zombiePrefabs.Length; i++)
		{
			if(zombiePrefabs[i].HasDifficulty(zd))
			{
				matching.Add(zombiePrefabs[i]);
			}
		}
		if(matching.Count < 1)
		{
			Debug.LogError("None found with difficulty: " + zd.ToString());
		}
		// If no prefab matches, matching is empty, and Range(0,0) returns 0, so this throws after
		// the error log.
		return matching[UnityEngine.Random.Range(0, matching.Count)];
	}
	
	/// <summary>
	/// Each zombie becomes a child of zombieRoot, is initialised for the difficulty, then placed by
	/// GetZombieSpawnSpot with the current mission's distances and platform flag and a random yaw
	/// of 0 to 360. currentMission must be set first, as StartWithMission does.
	/// </summary>
	void AddZombies(ZombieDifficulty difficulty, int num, Vector3 startPt, float yRotStart, float rotRange)
	{
		for(int i = 0; i<num; i++)
		{
			Zombie prefab = GetZombiePrefabWithDifficulty(difficulty);
			Zombie z = NGUITools.AddChild(this.zombieRoot.gameObject, prefab.gameObject).GetComponent<Zombie>();
			z.InitWithDifficulty(difficulty);
			AddZombie(prefab, z, GetZombieSpawnSpot(startPt, yRotStart, rotRange, currentMission.setting.minZomDist, currentMission.setting.maxZomDist, currentMission.setting.isPlatform), UnityEngine.Random.Range(0f, 360));
			
		}
	}
	
	/// <summary>
	/// Larger groups are split across the given difficulty and the one or two just below it;
	/// Easiest and Easy, and groups of two or fewer, stay at one difficulty.
	/// </summary>
	public void PopulateWithZombies(ZombieDifficulty difficulty, int num, Vector3 startPt, float yRotStart, float rotRange)
	{
		if(difficulty == ZombieDifficulty.Easiest || difficulty == ZombieDifficulty.Easy)
		{
			AddZombies(difficulty, num, startPt, yRotStart, rotRange);
			return;
		}
		if(num <= 2)
		{
			AddZombies(difficulty, num, startPt, yRotStart, rotRange);
			return;
		}
		
		if(num <= 5)
		{
			// Range(0, num-2) yields 0 to num-3, so for num 5 numLower is 2 to 4 at the given
			// difficulty and the other 3 to 1 are one step easier.
			int numLower = (2 + UnityEngine.Random.Range(0, num-2));
			AddZombies(difficulty, numLower, startPt, yRotStart, rotRange);
			AddZombies(difficulty-1, num - numLower, startPt, yRotStart, rotRange);
			return;
		}
		
		// For num 8, Range(0, 6) gives 0 to 5, so 3 to 8 are at the given difficulty and the 0 to
		// 5 left are split at random between one and two steps easier.
		int numGuys = (3 + UnityEngine.Random.Range(0, num-2));
		AddZombies(difficulty, numGuys, startPt, yRotStart, rotRange);
		int numLeft = num - numGuys;
		
		int numOneEasier = 0;
		int numTwoEasier = 0;
		if(numLeft > 0)
		{
			numOneEasier = UnityEngine.Random.Range(0, numLeft+1);
			numTwoEasier = numLeft - numOneEasier;
			
			AddZombies(difficulty-1, numOneEasier, startPt, yRotStart, rotRange);
			AddZombies(difficulty-2, numTwoEasier, startPt, yRotStart, rotRange);
		}
	}
	
	/// <summary>
	/// Registers a zombie already in the scene instead of spawning one; it gets an ID and a canvas
	/// queued for clearing, and counts toward startNumZombies.
	/// </summary>
	public void AddHangingZombie(HangingZombie z, float rotStart)
	{
		int id = GetNewZombieID();
		ZombieContainer zc = new ZombieContainer(id, z.zombie, GetUnusedWoundCanvas());
		clearWoundQueue.Enqueue(zc.woundCanvas);
		startNumZombies ++;
		zombies.Add(id, zc);
		z.zombie.InitHanging();
	}
	
	public float GetMissionStartTime()
	{
		return missionStartTime;
	}
	
	public void StartWithMission(Mission mission)
	{
		currentMission = mission;
		// Spawns within a 125 degree arc around the setting's initial yaw.
		PopulateWithZombies(mission.difficulty, mission.numZombies, mission.setting.initialStartPoint, mission.setting.initialYRotation, 125);
		
		// A scene's hanging zombie is registered when the mission asks for it, otherwise its rope
		// and body are hidden; a scene without one is left as is.
		SceneExtras se =MonoBehaviour.FindObjectOfType<SceneExtras>();
		
		if(se != null && se.hangingZombie != null && mission.shouldShowHangingZombies)
		{
			Debug.Log("Initializing hanging zombie");
			AddHangingZombie(se.hangingZombie, 0);
		}
		else if(!mission.shouldShowHangingZombies && se != null && se.hangingZombie != null)
		{
			se.hangingZombie.rope.SetActive(false);
			se.hangingZombie.gameObject.SetActive(false);
		}
		
		// StartMissionOfficially sets this again, so TimeUntil timing runs from whichever call
		// came last.
		missionStartTime = Time.time;
		
		Director.instance.inGameControls.SetMission(mission);
		
		
		// Constraint checking begins half a second later and ends the mission once.
		StartCoroutine(DoCheckDone());
	}
	
	public void StartMissionOfficially()
	{
		missionStartTime = Time.time;
		List<Zombie> living = GetLivingZombies();
		foreach(Zombie z in living)
		{
			z.StartOfficially();
		}
		// In survival missions every living zombie is also sent at the player with a 0.3 interval.
		if(MissionManager.instance.IsSurvivalMission(currentMission))
		{
			foreach(Zombie z in living)
			{
				z.AttackPlayer(0.3f);
			}
		}
	}
	
	/// <summary>
	/// Fails as soon as any registered zombie is gone. Achieved only when every living zombie has
	/// lost each arm, as upper arm or forearm, and each leg, as leg or shin; any zombie with a limb
	/// left keeps it InProgress. With no zombies registered it returns Achieved.
	/// </summary>
	MissionConstraintStatus CheckNoLimbs()
	{
		if(GetNumLivingZombies() < zombies.Count)
		{
			return MissionConstraintStatus.Failed;
		}
		List<Zombie> living = GetLivingZombies();
		
		bool anyLimbs = true;
		
		for(int i = 0; i<living.Count; i++)
		{
			if(
				(living[i].IsBodyPartSevered(BodyPart.LeftArm)|| living[i].IsBodyPartSevered(BodyPart.LeftForearm)) 
				&& (living[i].IsBodyPartSevered(BodyPart.RightArm)|| living[i].IsBodyPartSevered(BodyPart.RightForearm))
				&& (living[i].IsBodyPartSevered(BodyPart.LeftLeg) || living[i].IsBodyPartSevered(BodyPart.LeftShin))
				&& (living[i].IsBodyPartSevered(BodyPart.RightLeg) || living[i].IsBodyPartSevered(BodyPart.RightShin))
				)
			{
				//good
			}
			else
			{
				anyLimbs = false;
				break;
			}
		}
		
		if(anyLimbs)
		{
			return MissionConstraintStatus.Achieved;
		}
		return MissionConstraintStatus.InProgress;
	}
	
		/// <summary>
		/// Same rule as CheckNoLimbs for both hands only, where a hand also counts as lost if its
		/// upper arm or forearm is severed.
		/// </summary>
		MissionConstraintStatus CheckNoHands()
	{
		if(GetNumLivingZombies() < zombies.Count)
		{
			return MissionConstraintStatus.Failed;
		}
		List<Zombie> living = GetLivingZombies();
		
		bool anyLimbs = true;
		
		for(int i = 0; i<living.Count; i++)
		{
			if(
				(living[i].IsBodyPartSevered(BodyPart.LeftArm)|| living[i].IsBodyPartSevered(BodyPart.LeftForearm) || living[i].IsBodyPartSevered(BodyPart.LeftHand)) 
				&& (living[i].IsBodyPartSevered(BodyPart.RightArm)|| living[i].IsBodyPartSevered(BodyPart.RightForearm)|| living[i].IsBodyPartSevered(BodyPart.RightHand))
				)
			{
				//good
			}
			else
			{
				anyLimbs = false;
				break;
			}
		}
		
		if(anyLimbs)
		{
			return MissionConstraintStatus.Achieved;
		}
		return MissionConstraintStatus.InProgress;
	}
	
	/// <summary>
	/// Achieved once no zombie is living; fails if any living zombie reports a non-headshot hit.
	/// Zombies already dead are not examined.
	/// </summary>
	MissionConstraintStatus CheckHeadshots()
	{
		if(GetNumLivingZombies() == 0)
		{
			return MissionConstraintStatus.Achieved;
		}
		
		List<Zombie> living = GetLivingZombies();
		for(int i = 0; i<living.Count; i++)
		{
			if(living[i].IsAnyNonHeadshots())
			{
				return MissionConstraintStatus.Failed;
			}
		}
		
		return MissionConstraintStatus.InProgress;
		
	}
	
	/// <summary>
	/// Maps one constraint to a status; parm1 and parm2 mean different things per mission type, and
	/// types not handled here stay InProgress.
	/// </summary>
	MissionConstraintStatus CheckConstraint(MissionConstraint missionConstraint)
	{
		if(missionConstraint.missionType == MissionType.KillAll)
		{
			if(GetNumLivingZombies() > 0)
			{
				return MissionConstraintStatus.InProgress;
			}
			else
			{
				return MissionConstraintStatus.Achieved;
			}
		}
		if(missionConstraint.missionType == MissionType.LimitedAmmo)
		{
			int numShots = InGameWeaponManager.instance.GetTotalNumShotsTaken();
			// For parm1 5, shot counts 0 to 4 are Achieved and the fifth shot turns it Failed.
			if(numShots < missionConstraint.parm1)
			{
				return MissionConstraintStatus.Achieved;
			}
			else
			{
				if(failedAmmoTime == 0)
				{
					failedAmmoTime = Time.time;
				}
				return MissionConstraintStatus.Failed;
			}
		}
		if(missionConstraint.missionType == MissionType.NoLimbs)
		{
			return CheckNoLimbs();
		}
		if(missionConstraint.missionType == MissionType.NoHands)
		{
			return CheckNoHands();
		}
		if(missionConstraint.missionType == MissionType.OnlyHeadshots)
		{
			return CheckHeadshots();
		}
		if(missionConstraint.missionType == MissionType.TimeUntil)
		{
			float timePassed = Time.time - missionStartTime;
			bool isSuccessOnSurvive = false;
			// A negative parm2 means survive parm1 seconds for success; otherwise parm1 is a
			// deadline, Achieved until it passes and Failed after. For parm1 60, second 61
			// succeeds in survive mode and fails in deadline mode.
			if(missionConstraint.parm2 < 0)
			{
				isSuccessOnSurvive = true;
			}
			if(!isSuccessOnSurvive)
			{
				if(timePassed > missionConstraint.parm1)
				{
					return MissionConstraintStatus.Failed;
				}
				else
				{
					return MissionConstraintStatus.Achieved;
				}
			}
			else
			{
				if(timePassed > missionConstraint.parm1)
				{
					return MissionConstraintStatus.Achieved;
				}
				else
				{
					return MissionConstraintStatus.InProgress;
				}
			}
		}
		if(missionConstraint.missionType == MissionType.KillNumZombies)
		{
			// Kills are taken as registered minus living, so a registered hanging zombie counts
			// too.
			int numKilled = startNumZombies - GetNumLivingZombies();
			if(numKilled >= missionConstraint.parm1)
			{
				return MissionConstraintStatus.Achieved;
			}
			else
			{
				return MissionConstraintStatus.InProgress;
			}
		}
		
		if(missionConstraint.missionType == MissionType.JustSurvive)
		{
			// Achieved while MenuDirector reports the game active, InProgress otherwise.
			if(MenuDirector.instance.IsGameActive())
			{
				return MissionConstraintStatus.Achieved;
			}
			else
			{	
				return MissionConstraintStatus.InProgress;
			}
		}
		
		return MissionConstraintStatus.InProgress;
	}
	
	/// <summary>
	/// Polls every frame after a half-second delay, and a mission without constraints falls back to
	/// KillAll. The first Failed constraint ends the mission as a loss; only when every constraint
	/// is Achieved in the same frame does it end as a win. The loop exits after either outcome.
	/// </summary>
	IEnumerator DoCheckDone()
	{
		yield return new WaitForSeconds(0.5f);
		List<MissionConstraint> constraints = currentMission.missionConstraints;
		if(constraints == null || constraints.Count == 0)
		{
			constraints = new List<MissionConstraint>();
			MissionConstraint mc = new MissionConstraint(MissionType.KillAll, 0, 0);
			constraints.Add(mc);
		}
		while(true)
		{
			yield return null;
			
			bool allSatisfied = true;
			bool isFailed = false;
			
			for(int i = 0; i<constraints.Count; i++)
			{
				MissionConstraintStatus mcStatus = CheckConstraint(constraints[i]);

				// A LimitedAmmo failure counts as Achieved for 2 seconds after failedAmmoTime, so
				// if the other constraints complete in that window the mission still succeeds.
				if(mcStatus == MissionConstraintStatus.Failed && constraints[i].missionType == MissionType.LimitedAmmo)
				{
					if(Time.time - failedAmmoTime < 2.0f)
					{
						mcStatus = MissionConstraintStatus.Achieved;
					}
				}
				
				if(mcStatus != MissionConstraintStatus.Achieved)
				{
					allSatisfied = false;
				}
				if(mcStatus == MissionConstraintStatus.Failed)
				{
					allSatisfied = false;
					isFailed = true;
					break;
				}
			}
			if(allSatisfied)
			{
				Debug.LogError("Level over, constraints satisfied");
				StartCoroutine(this.DoEndMission(true));
				TutorialManager.instance.CompletedStep(TutorialStep.AllDone);
				break;
			}
			if(isFailed)
			{
				Debug.LogError("Failed");
				StartCoroutine(this.DoEndMission(false));
				break;
			}
			
		}
	}
	
	/// <summary>
	/// Waits one frame, then ends the in-game controls and runs EndMission as a coroutine on
	/// MenuDirector's instance, so that coroutine belongs to that object rather than to this one.
	/// </summary>
	public IEnumerator DoEndMission(bool isSuccess)
	{
		yield return null;
		
		Director.instance.inGameControls.EndMission();
		
		MenuDirector.instance.StartCoroutine(MenuDirector.instance.EndMission(currentMission, isSuccess));
		
	}
	
	/// <summary>
	/// Places a zombie and registers it; zpref supplies the scale, and a null zpref keeps the
	/// zombie's own.
	/// </summary>
	public void AddZombie(Zombie zpref, Zombie z, Vector3 spawnSpot, float rot)
	{
		z.transform.position = spawnSpot;
		
		z.transform.localRotation = Quaternion.Euler(0, rot, 0);
		if(zpref == null)
		{
			z.transform.localScale = z.transform.localScale;
		}
		else
		{
			z.transform.localScale = zpref.transform.localScale;
		}
		z.AdjustScale();
		
		// One in five zombies, outside the treehouse, gets placed over a gore chunk and plays
		// its eating animation.
		if(UnityEngine.Random.value < 0.2f && !MenuDirector.instance.GetCurrentMission().setting.levelName.Equals(ZombieSetting.Treehouse))
		{
			//place a chunk o' gore near this guy
			GameObject go = NGUITools.AddChild(this.zombieRoot.gameObject, this.gorePrefab);
			go.transform.localScale = UnityEngine.Random.Range(0.3f, 0.8f) * Vector3.one;
			
			// The gore sits a third of the way along forward plus right from the spawn spot, in
			// front of the zombie and to its right.
			Vector3 pt = spawnSpot + (z.transform.forward + z.transform.right)/3;
			pt.y = spawnSpot.y - 0.55f;
			
			go.transform.position = pt;
			
			z.Eat();
		}
		
		// Registration comes last: a new ID, a pooled canvas queued for clearing, and one more in
		// startNumZombies.
		int id = GetNewZombieID();
		ZombieContainer zc = new ZombieContainer(id, z, GetUnusedWoundCanvas());
		clearWoundQueue.Enqueue(zc.woundCanvas);
		startNumZombies ++;
		zombies.Add(id, zc);
		
	}
	
	/// <summary>
	/// Each queued canvas gets one frame of rendering by the bullet camera, one canvas per frame.
	/// DoAddBulletMark drives the same camera and sets targetTexture and clearFlags too.
	/// </summary>
	IEnumerator DoClearWoundTextures()
	{
		while(true)
		{
			if(clearWoundQueue.Count == 0)
			{
				yield return null;
			}
			else
			{
				zombieBulletRendererCamera.targetTexture = clearWoundQueue.Dequeue().renderTexture;
				zombieBulletRendererCamera.enabled = true;
				yield return null;
				zombieBulletRendererCamera.enabled = false;
			}
		}
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// dieTime starts the 10 second countdown in CleanUpTheDead. Zombies not crawling get the floor
	/// thud at the torso 1.1 seconds later.
	/// </summary>
	public void DieZombie(Zombie zombie)
	{
		zombies[zombie.container.zombieID].dieTime = Time.time;
		
		if(!zombie.IsCrawling())
		{
			StartCoroutine(this.DoPlaySoundWithDelay(this.bodyHitFloorSound, zombie.torsoColl.gameObject.transform.position, 1.1f));
		}
	}
	
	public void PlaySplatAudio(Vector3 point)
	{
		Debug.LogError("PLaying splat  at " + point);
		AudioSource.PlayClipAtPoint(instance.zombieBulletSplat[UnityEngine.Random.Range(0, instance.zombieBulletSplat.Length)], point);
	}
	
	public IEnumerator DoPlaySoundWithDelay(AudioClip clip, Vector3 pos, float delay)
	{
		yield return new WaitForSeconds(delay);
		AudioSource.PlayClipAtPoint(clip, pos);

	}
	
	/// <summary>
	/// Living means the container's zombie compares non-null; Unity's == also treats a destroyed
	/// object as null, so destroyed zombies drop out.
	/// </summary>
	public List<Zombie> GetLivingZombies()
	{
		List<Zombie> living = new List<Zombie>();
		foreach(ZombieContainer zc in zombies.Values)
		{
			if(zc.zombie != null)
			{
				living.Add(zc.zombie);
			}
		}
		return living;
	}
	
	public int GetNumLivingZombies()
	{
		int num = 0;
		foreach(ZombieContainer zc in zombies.Values)
		{
			if(zc.zombie != null)
			{
				num ++;
			}
		}
		numLivingCounts ++;
		return num;
	}
	
	int numLivingCounts = 0;
	
	/// <summary>
	/// Every living zombie is sent at the player with an interval from loudness: 0 gives 2.7, 50
	/// gives 1.5, and 100 or more gives 0.3, since Lerp clamps.
	/// </summary>
	public void ShotFired(float loudness, RaycastHit hit)
	{
		List<Zombie> living = this.GetLivingZombies();
		foreach(Zombie z in living)
		{
			if(!z)
			{
				continue;
			}
			
			float attackInterval = Mathf.Lerp(2.7f, 0.3f, (loudness/100));
			z.AttackPlayer(attackInterval);
		}
	}
	
	/// <summary>
	/// Runs CleanUpTheDead once a second, from one frame into Start.
	/// </summary>
	IEnumerator DoCleanUpTheDeadPeriodically()
	{
		while(true)
		{
			yield return new WaitForSeconds(1);
			this.CleanUpTheDead();
		}
	}
	
	/// <summary>
	/// A zombie dead over 10 seconds has its pieces destroyed once they are off screen; after 30
	/// seconds every piece goes, including null ones or those without a Renderer. Its entry and
	/// canvas are freed only once no pieces remain. For a death at t 100, hidden parts go at about
	/// t 111 and the rest by about t 131.
	/// </summary>
	void CleanUpTheDead()
	{
		List<int> removing = new List<int>();
		foreach(int id in zombies.Keys)
		{
			if(zombies[id].dieTime > 0)
			{
				float deadTime = Time.time - zombies[id].dieTime;
				if(deadTime > 10.0f)
				{
					Debug.Log("Cleaning up the dead");
					// Walks backwards so RemoveAt does not shift entries still to be visited.
					for(int i = zombies[id].deadParts.Count-1; i >= 0; i--)
					{
						GameObject part = zombies[id].deadParts[i];
						if((part != null && part.GetComponent<Renderer>() != null && !part.renderer.isVisible) || deadTime > 30.0f)
						{
							Debug.Log("Destroying a game object");
							if(part != null)
							{
								Destroy(part);
							}
							zombies[id].deadParts.RemoveAt(i);
						}
					}
					removing.Add(id);
				}
			}
		}
		// IDs are removed after the key loop because the dictionary cannot change while it is
		// enumerated.
		foreach(int id in removing)
		{
			if(zombies[id].deadParts.Count == 0)
			{
				zombies[id].woundCanvas.isUsed = false;
				zombies.Remove(id);
			}
		}
	}
	
	/// <summary>
	/// Finds where on the zombie's texture the shot landed: bakes the current skinned pose into
	/// staticMesh, finds the baked vertex nearest the hit and uses that vertex's UV for the mark.
	/// The zombie then takes the hit and attacks at a 0.3 interval.
	/// </summary>
	public void ShootZombie(Zombie zombie, Ray r, RaycastHit hit)
	{
		SkinnedMeshRenderer smr = zombie.gameObject.GetComponent<SkinnedMeshRenderer>();
		
		Debug.Log("SMR: " + hit.collider.gameObject.name);
		Mesh m = new Mesh();
		
		smr.BakeMesh(ZombieManager.staticMesh);

		// With numClosest 1 the search keeps only the single nearest vertex, and the UV average
		// below is just that vertex's UV.
		int numClosest = 1;
		int[] close = new int[numClosest];
		float[] dist = new float[numClosest];
		
		for(int i = 0; i<close.Length; i++)
		{
			dist[i] = 9999999.00f;
			close[i] = -1;
		}
		
		int numInspect = close.Length;
		
		//Find the "closest" vertex to a spot on the collider near where we want to imprint
		Vector3 loc = hit.point;
		
		// Pulls the point 0.03 back along the ray, toward the shooter, before the search.
		loc = loc - (r.direction * 0.03f);
		
		// Scaled by localScale.x to match the baked vertices; the mark position passed on below
		// divides by it again to return to world space.
		Vector3 toUse = (smr.transform.InverseTransformPoint(loc) * smr.transform.localScale.x);
		
		Vector3[] verts = ZombieManager.staticMesh.vertices;
		
		for(int i = 0; i<ZombieManager.staticMesh.vertexCount; i++)
		{
			float d = (toUse - verts[i]).sqrMagnitude;
			
			for(int j = 0; j<numInspect; j++)
			{
				if(d < dist[j])
				{	
					if(i != close[0])
					{
						close[j] = i;
						dist[j] = d;
					}
				}
			}
		}

		int numI = 0;
		
		Vector2 finUVs = Vector2.zero;
		
		for(int i = 0; i< numInspect; i++)
		{
			finUVs += ZombieManager.staticMesh.uv[close[i]];
			numI ++;
			Debug.Log(ZombieManager.staticMesh.uv[close[i]].x + " " + ZombieManager.staticMesh.uv[close[i]].y);
		}
		
		finUVs /= numI;

		StartCoroutine(this.DoAddBulletMark(zombie, smr.transform.TransformPoint(ZombieManager.staticMesh.vertices[close[0]]/smr.transform.localScale.x), finUVs, r));
		Destroy(m);
		
		zombie.GotShot(hit, r);
		zombie.AttackPlayer(0.3f);
	}
	
	
	/// <summary>
	/// Plays a 3 second blood mist at pt aimed at the shooter, then stamps the bullet sprite into
	/// the zombie's canvas. UV 0 to 1 maps to -bulletRTSize to bulletRTSize; with size 256, UV
	/// (0.25, 0.75) lands at (-128, 128) and the sprite scale is 0.25.
	/// </summary>
	IEnumerator DoAddBulletMark(Zombie z, Vector3 pt, Vector2 uvInd, Ray r)
	{
		
		GameObject bloodMist = GameObject.Instantiate(bloodMistCone) as GameObject;
		Destroy(bloodMist, 3);
		bloodMist.transform.position = pt;
		bloodMist.transform.LookAt(r.origin);
		ParticleSystem[] pses = bloodMist.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in pses)
		{
			ps.Play();
		}
		
		bulletTexPrefab.gameObject.SetActive(true);
		
		
		Vector3 lp = bulletTexPrefab.transform.localPosition;
		lp.x = Mathf.Lerp(-bulletRTSize, bulletRTSize, uvInd.x);
		lp.y = Mathf.Lerp(-bulletRTSize, bulletRTSize, uvInd.y);
		bulletTexPrefab.transform.localPosition = lp;
		
		bulletTexPrefab.transform.localScale = Vector3.one * (bulletRTSize/256) * 0.25f;
		
		zombieBulletRendererCamera.targetTexture = z.container.woundCanvas.renderTexture;
		// Nothing as the clear flag keeps earlier marks in the texture; two frames later
		// SolidColor is restored, which the clearing loop's renders use.
		zombieBulletRendererCamera.clearFlags = CameraClearFlags.Nothing;
		zombieBulletRendererCamera.enabled = true;
		
		yield return null;
		yield return null;
		
		bulletTexPrefab.gameObject.SetActive(false);
		zombieBulletRendererCamera.clearFlags = CameraClearFlags.SolidColor;
		zombieBulletRendererCamera.enabled = false;
		
	}
	
	/// <summary>
	/// After 5 seconds, if the first two parts still exist, every rigidbody under each part is made
	/// kinematic. parts needs at least two entries.
	/// </summary>
	public IEnumerator MakePartsSleep(GameObject[] parts)
	{
		yield return new WaitForSeconds(5.0f);
		
		if(parts != null && parts[0] != null && parts[1] != null)
		{
			for(int i = 0; i<parts.Length; i++)
			{
				Rigidbody[] rbods = parts[i].GetComponentsInChildren<Rigidbody>();
				foreach(Rigidbody r in rbods)
				{
					r.sleepVelocity = 2.0f;
					r.sleepAngularVelocity = 2.0f;
					r.isKinematic = true;
				}
			}
		}
	}
}
