using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rules;

// Rules that live in a running mission: the host's scene, a mission started the way Play starts it
// (MenuDirector.DoLoadLevel) and shots handed to the zombie as the game's raycast hands them.
public abstract class MissionTest : RuleTest {
	protected Mission mission;
	int starts;

	// prepare may change the zombie prefab before the mission spawns its zombies.
	protected void StartMission(ZombieDifficulty difficulty, int numZombies, List<MissionConstraint> constraints = null, Action<Zombie> prepare = null, int seed = 1) {
		GameScene.PointAtServer("http://127.0.0.1:9"); // nothing answers there
		GameScene.Load();
		EngineLoop.RunSeconds(0.5f);
		if (prepare != null) prepare(MenuDirector.instance.sceneCommonRoot.GetComponentsInChildren<ZombieManager>(true)[0].zombiePrefabs[0]);
		mission = new Mission(1, 1, 0, difficulty, numZombies, new ZombieSetting("Scene_01_Zombie", Vector3.zero, 0), new MissionReward(2, 2, 1), "rule" + ++starts, null, constraints);
		UnityEngine.Random.seed = seed;
		MenuDirector.instance.StartCoroutine(MenuDirector.instance.DoLoadLevel(mission, false));
		EngineLoop.RunSeconds(1f);
	}

	protected static List<Zombie> Zombies() {
		return ZombieManager.instance.GetLivingZombies();
	}

	// One hit on the part from the player's camera with a gun of the given power (damage power/100).
	protected static void Shoot(Zombie z, Collider part, float power) {
		InGameWeaponManager.instance.GetCurrentWeapon().baseAttributes.power = power;
		Vector3 from = Director.instance.playerCamera.transform.position;
		RaycastHit hit = new RaycastHit();
		hit.collider = part;
		hit.point = part.transform.position;
		z.GotShot(hit, new Ray(from, part.transform.position - from));
		EngineLoop.Step();
	}

	protected static void Kill(Zombie z) {
		Shoot(z, z.headColl, 300);
	}

	// Steps on until the mission has run s seconds since its official start.
	protected static void RunUntil(float s) {
		EngineLoop.RunSeconds(ZombieManager.instance.GetMissionStartTime() + s - Time.time);
	}

	protected bool Won() {
		return GameStateManager.instance.IsMissionComplete(mission);
	}

	protected static bool Over() {
		return !MenuDirector.instance.IsGameActive();
	}
}
