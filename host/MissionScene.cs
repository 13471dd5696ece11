/*
 * Builds the in-mission content for GameScene: the zombie prefab with its bone and collider tree,
 * the SceneCommonRoot rig that the menu director keeps as sceneCommonRoot, and the contents of
 * each loaded level. It uses GameScene.prefabs as the parent of every prefab, so GameScene.Load
 * must run first. SceneCommonRoot is built once, from BuildMenuScene. BuildLevel runs on every
 * level load and reads the current mission's start point and facing from MenuDirector.instance.
 */
using UnityEngine;
using static SceneBuilder;

/// <summary>
/// The in-game part: the sceneCommonRoot prefab instantiated for each mission, the zombie prefab
/// and the blank levels the missions load.
/// </summary>
public static class MissionScene {

	/// <summary>
	/// Null until GameScene.Load has created the holder.
	/// </summary>
	static Transform prefabs { get { return GameScene.prefabs; } }

	/// <summary>
	/// The zombie: body-part colliders on a bone hierarchy, with a variation for every difficulty.
	/// </summary>
	static Zombie ZombiePrefab() {
		GameObject go = Obj("Zombie", prefabs);
		Model<SkinnedMeshRenderer>(go);
		go.AddComponent<Animator>();
		go.AddComponent<Hackable>();
		ZombieSlice slice = go.AddComponent<ZombieSlice>();
		slice.bloodExplosion = Obj("bloodExplosion", prefabs);
		slice.stump = Obj("stump", prefabs);
		Zombie z = go.AddComponent<Zombie>();
		// The same layer forms controls.zombieCollisionLayer in SceneCommonRoot, so the controls'
		// hits test only these body-part colliders.
		int layer = LayerMask.NameToLayer("ZombieHitCollider");
		// Hips sit 0.9 above the root, and the Spine box is centred 0.35 above the hips.
		Transform hips = Obj("Hips", go.transform, 0f, 0.9f, 0f).transform;
		z.ragdollJoint = Obj("Hips_end", hips).transform;
		z.torsoColl = Box(hips, "Spine", new Vector3(0f, 0.35f, 0f), new Vector3(0.4f, 0.6f, 0.25f), layer);
		Transform neck = Obj("Neck", z.torsoColl.transform, 0f, 0.3f, 0f).transform;
		z.headColl = Sphere(neck, "Head", new Vector3(0f, 0.15f, 0f), 0.13f, layer);
		// Arms start at x ±0.26 and 0.25 up the torso, and each part hangs 0.28 below the one
		// before it; legs start at x ±0.12 on the hips with 0.4 steps.
		Collider[] arms = Limb(z.torsoColl.transform, "Right", 0.26f, 0.25f, -0.28f, 0.09f, layer);
		z.rArmColl = arms[0]; z.rForearmColl = arms[1]; z.rHandColl = arms[2];
		arms = Limb(z.torsoColl.transform, "Left", -0.26f, 0.25f, -0.28f, 0.09f, layer);
		z.lArmColl = arms[0]; z.lForearmColl = arms[1]; z.lHandColl = arms[2];
		Collider[] legs = Limb(hips, "RightUp", 0.12f, -0.05f, -0.4f, 0.12f, layer);
		z.rLegColl = legs[0]; z.rShinColl = legs[1]; z.rFootColl = legs[2];
		legs = Limb(hips, "LeftUp", -0.12f, -0.05f, -0.4f, 0.12f, layer);
		z.lLegColl = legs[0]; z.lShinColl = legs[1]; z.lFootColl = legs[2];
		// No collider is marked as unseverable.
		z.unseverables = new Collider[0];
		go.AddComponent<ToRagdollOrNot>().bones = new Transform[] { neck, z.headColl.transform };
		// Casting i from 0 to 5 gives one variation for each ZombieDifficulty value from 0 to 5,
		// each with its own new 4x4 texture.
		z.variations = new ZombieVariation[6];
		for (int i = 0; i < 6; i++) {
			z.variations[i] = new ZombieVariation();
			z.variations[i].difficulty = (ZombieDifficulty)i;
			z.variations[i].texture = new Texture2D(4, 4);
		}
		// The zombie has no LOD levels.
		z.lods = new ZombieLOD[0];
		return z;
	}

	/// <summary>
	/// Upper part, lower part and end (hand or foot), each hanging below the last.
	/// </summary>
	static Collider[] Limb(Transform parent, string side, float x, float y, float step, float width, int layer) {
		// "RightUp" gives RightUpLeg, RightLeg and RightFoot, because Replace removes every "Up"
		// in the side; "Right" gives RightArm, RightForeArm and RightHand.
		string[] names = side.EndsWith("Up") ? new[] { side + "Leg", side.Replace("Up", "") + "Leg", side.Replace("Up", "") + "Foot" } : new[] { side + "Arm", side + "ForeArm", side + "Hand" };
		Collider[] parts = new Collider[3];
		Transform at = parent;
		for (int i = 0; i < 3; i++) {
			// The first part is placed at (x, y, 0) on the parent and each later one at (0, step,
			// 0) on the previous part. The sizes are (width, -step, width), so an arm with step
			// -0.28 gets three 0.09 by 0.28 by 0.09 boxes stacked downward.
			Vector3 pos = i == 0 ? new Vector3(x, y, 0f) : new Vector3(0f, step, 0f);
			parts[i] = Box(at, names[i], pos, new Vector3(width, -step, width), layer);
			// Each part becomes the parent of the next, so moving the upper part carries the lower
			// part and the end with it.
			at = parts[i].transform;
		}
		return parts;
	}

	// --- the per-mission rig ----------------------------------------------------------------

	/// <summary>
	/// The sceneCommonRoot prefab: Director with its controls, cameras and darkeners, the zombie
	/// manager, the guns in play on the weapon camera rig, the preview and the bullet camera.
	/// </summary>
	public static GameObject SceneCommonRoot() {
		GameObject root = Obj("SceneCommonRoot", prefabs);
		Transform r = root.transform;
		Director director = root.AddComponent<Director>();
		// A one-bit mask for the layer on which BuildLevel puts its ground.
		director.groundLayerMask = 1 << LayerMask.NameToLayer("T4MObj");
		director.directionalLight = Obj("directionalLight", r).AddComponent<Light>();

		GameObject player = Obj("PlayerCamera", r);
		player.tag = "MainCamera";
		director.playerCamera = player.AddComponent<Camera>();
		director.playerCamera.fieldOfView = 50f;
		GameObject weaponCam = Obj("WeaponCamera", player.transform);
		// Only the Gun layer given to every gun prefab is drawn by this camera.
		weaponCam.AddComponent<Camera>().cullingMask = 1 << LayerMask.NameToLayer("Gun");
		WeaponCamera rig = Add<WeaponCamera>(weaponCam);
		rig.armsRoot.AddComponent<Animation>();
		// The weapon parent hangs under the arms, so moving the arms between idlePos and readyPos
		// moves the gun too.
		rig.weaponParent.transform.parent = rig.armsRoot.transform;
		rig.idlePos.localPosition = new Vector3(0f, -0.3f, 0.4f);
		rig.readyPos.localPosition = new Vector3(0f, -0.1f, 0.3f);
		// The arms start at the idle position, which is 0.2 lower and 0.1 farther forward than the
		// ready position.
		rig.armsRoot.transform.localPosition = rig.idlePos.localPosition;
		Add<InGameWeaponManager>(Obj("InGameWeaponManager", r)).weaponCamera = rig;

		director.darkener = Obj("darkener", player.transform);
		Model<MeshRenderer>(director.darkener);
		director.darkener.SetActive(false);

		// The in-game widgets sit under their NGUI camera at pixel positions from the screen's
		// centre; the camera only maps them to the screen (1280 x 720), it draws nothing here.
		GameObject ui = Obj("InGameUI", r);
		Camera uiCam = ui.AddComponent<Camera>();
		uiCam.orthographic = true;
		// An orthographic size is half the view height, so 360 makes the view 720 units tall, one
		// unit per pixel, and ±640 units wide at 1280 pixels.
		uiCam.orthographicSize = 360f;
		uiCam.enabled = false;
		InGameControls controls = ui.AddComponent<InGameControls>();
		controls.nguiCamera = ui.AddComponent<UICamera>();
		// Index 0 is the clip for switching out and index 1 the clip for switching in.
		controls.switchWeaponClips = new AudioClip[] { new AudioClip("switchOut", 1f), new AudioClip("switchIn", 1f) };
		Wire(controls);
		controls.charCam = player.transform;
		controls.zombieCollisionLayer = 1 << LayerMask.NameToLayer("ZombieHitCollider");
		// The scope: the zoom handle on its rim (scopeRadius pixels right of the centre), the
		// zoom label and the night vision overlay; the progress shows on the night vision button.
		Under(controls.scopeView, controls.zoomRoot, controls.zoomAmountLabel, controls.zoomButton);
		controls.zoomButton.transform.localPosition = new Vector3(120f, 0f, 0f);
		Under(controls.nightVisionButton, controls.nightVisionProgress);
		// The right column is at x 520: trigger 200 below the centre, scope at the centre and
		// night vision 150 above. The swap button is at -520 low on the left, and the two move
		// buttons are 120 apart at -560 and -440.
		controls.triggerButton.transform.localPosition = new Vector3(520f, -200f, 0f);
		controls.scopeButton.transform.localPosition = new Vector3(520f, 0f, 0f);
		controls.nightVisionButton.transform.localPosition = new Vector3(520f, 150f, 0f);
		controls.swapWeaponsButton.transform.localPosition = new Vector3(-520f, -200f, 0f);
		controls.moveLeftButton.transform.localPosition = new Vector3(-560f, 0f, 0f);
		controls.moveRightButton.transform.localPosition = new Vector3(-440f, 0f, 0f);
		controls.nightVision = Obj("nightVision", controls.scopeView.transform).AddComponent<NightVision>();
		controls.damageManager = Add<UIDamageManager>(Obj("damageManager", ui.transform));
		controls.bulletPrefab = Obj("bulletMark", prefabs);
		controls.audioListener = Obj("AudioListener", r).transform;
		director.inGameControls = controls;

		GameObject bulletCamRoot = Obj("BulletCamera", r);
		BulletCamera bc = Add<BulletCamera>(bulletCamRoot);
		// The darkener is a child of the bullet camera, so it follows that camera.
		director.bulletCamDarkener = Obj("bulletCamDarkener", bc.bulletCamera.transform);
		Model<MeshRenderer>(director.bulletCamDarkener);
		director.bulletCamDarkener.SetActive(false);

		Model<MeshRenderer>(Obj("Tree", r, 20f, 0f, 30f)).gameObject.AddComponent<TreeBillboard>();
		Model<MeshRenderer>(Obj("Billboard", r, -20f, 0f, 30f)).gameObject.AddComponent<FaceGameCamera>();
		director.zombiePreview = Add<ZombiePreview>(Obj("ZombiePreview", r));
		Under(director.zombiePreview.zpRoot, director.zombiePreview.zpCamera, director.zombiePreview.zpLabel, director.zombiePreview.skipButton);

		ZombieManager zm = Add<ZombieManager>(Obj("ZombieManager", r));
		// Each call to ZombiePrefab builds a new zombie, so this one is separate from the zombie
		// BuildLevel makes for each level.
		zm.zombiePrefabs = new Zombie[] { ZombiePrefab() };
		zm.zombieDamageBarPrefab = Child<ZombieDamageBar>(prefabs, "ZombieDamageBar");
		zm.zombieDamageBarPrefab.gameObject.AddComponent<UISlider>();
		// The bullet renderer and its camera are built but left inactive and disabled.
		zm.zombieBulletRenderer.AddComponent<UIRoot>().manualHeight = 256;
		Under(zm.zombieBulletRenderer, zm.zombieBulletRendererCamera);
		zm.zombieBulletRendererCamera.enabled = false;
		zm.zombieBulletRenderer.SetActive(false);
		// Each name must match a public ZombieManager field; GetField returns null otherwise, and
		// SetValue on that null would throw.
		foreach (string name in new[] { "bulletTexPrefab", "bloodMistCone", "gorePrefab", "headExplodePrefab" }) {
			GameObject p = Obj(name, prefabs);
			Model<MeshRenderer>(p);
			typeof(ZombieManager).GetField(name).SetValue(zm, p);
		}
		// This is a different object from the bloodExplosion held by the zombie's ZombieSlice,
		// even though both have the same name.
		zm.bloodExplosion = Obj("bloodExplosion", prefabs).AddComponent<ParticleSystem>();
		// Wired last, after every director field above has been set.
		Wire(director);
		return root;
	}

	// --- the levels -------------------------------------------------------------------------

	/// <summary>
	/// A loaded level is blank: ground on the T4MObj layer under the mission's start point, and
	/// SceneExtras with a hanging zombie on its rope.
	/// </summary>
	public static void BuildLevel(string name) {
		// Builds nothing for EmptyLevel, or when there is no menu director or no current mission
		// to take a start point from.
		if (name == "EmptyLevel" || MenuDirector.instance == null || MenuDirector.instance.GetCurrentMission() == null) {
			return;
		}
		Vector3 start = MenuDirector.instance.GetCurrentMission().setting.initialStartPoint;
		GameObject level = Obj(name);
		// The level stays inactive until the ground, the zombie and the rope are all in place.
		level.SetActive(false);
		// A 400 by 400 by 1 ground box sits 2.2 below the start point; a start point at y 0 puts
		// the ground at y -2.2.
		Model<MeshRenderer>(Box(level.transform, "Ground", new Vector3(start.x, start.y - 2.2f, start.z), new Vector3(400f, 1f, 400f), LayerMask.NameToLayer("T4MObj")).gameObject);

		// A new zombie prefab is built under prefabs and then cloned, and only the clone goes into
		// the level.
		GameObject hanging = ((Zombie)Object.Instantiate(ZombiePrefab())).gameObject;
		hanging.name = "HangingZombie";
		hanging.transform.parent = level.transform;
		// The forward vector comes from the mission's start rotation; 0 degrees gives +z and 90
		// degrees gives +x.
		Vector3 forward = Quaternion.Euler(0f, MenuDirector.instance.GetCurrentMission().setting.initialYRotation, 0f) * Vector3.forward;
		// 15 units ahead and 1.2 down; a start point at the origin with rotation 0 puts the zombie
		// at (0, -1.2, 15), and LookRotation(-forward) turns it back toward the start.
		hanging.transform.position = start + forward * 15f + Vector3.down * 1.2f;
		hanging.transform.rotation = Quaternion.LookRotation(-forward);
		hanging.AddComponent<Rigidbody>();
		HangingZombie hz = hanging.AddComponent<HangingZombie>();
		hz.zombie = hanging.GetComponent<Zombie>();
		// The head collider's parent is the Neck transform built in ZombiePrefab.
		hz.neck = hz.zombie.headColl.transform.parent;
		hz.ropeInsertionPoint = hz.neck;
		// The top of the rope is 3 units above the zombie's position.
		hz.rope = Obj("Rope", level.transform, hanging.transform.position.x, hanging.transform.position.y + 3f, hanging.transform.position.z);
		RopeDrawer rope = Add<RopeDrawer>(hz.rope);
		rope.rope = hz.rope;
		rope.ropeRenderer = hz.rope.AddComponent<TubeRenderer>();
		rope.topOfRopeTrans = hz.rope.transform;
		rope.ropeInsertionPoint = hz.neck;
		Add<SceneExtras>(level).hangingZombie = hz;
		level.SetActive(true);
	}
}
