/*
 * Runs the in-game touch HUD for a first-person shooting view. Start wires the NGUI button events,
 * and StartMission later equips the primary gun and reveals the fire controls. Each frame, Update
 * eases the camera toward rotTarget, applies scope zoom, shake and recoil, moves the player
 * sideways while a move button is held, and counts down the night-vision and mission timers. The
 * trigger casts rays and hands hits to ZombieManager and InGameWeaponManager. The scope button
 * runs an asynchronous ready/idle transition, gated by isScoping and completed by the gun's
 * callbacks. Until StartMission sets primAttributes, Update skips the night-vision bookkeeping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class InGameControls : MonoBehaviour
{
	public GameObject scopeButton, lookAroundButton, triggerButton, zoomButton, nightVisionButton, swapWeaponsButton; 
	public GameObject pauseButton, moveLeftButton, moveRightButton;
	public NightVision nightVision;
	public UISlider nightVisionProgress;
	public UILabel zoomAmountLabel;
	public GameObject zoomRoot;
	public Transform charCam;
	public GameObject scopeView;
	public LayerMask zombieCollisionLayer;
	public UICamera nguiCamera;
	public UIDamageManager damageManager;
	public UILabel instructionsLabel;
	public UILabel timeLeftLabel;
	public GameObject bulletsLeftContainer;
	public GameObject bulletPrefab;
	public AudioClip[] switchWeaponClips;
	public AudioClip footstepClip;
	public Transform audioListener;
	/// <summary>
	/// Look sensitivity. It is divided by 10 when a sniper scopes in and multiplied by 10 when it
	/// scopes out, so those two calls must stay paired.
	/// </summary>
	float dragSens = 0.2f;
	float currZoomFOV = 50f;
	float zoomMin = 2f;
	bool isReadyPosition = false;
	float nightVisionBeginScale;
	/// <summary>
	/// currZRot is the scope zoom handle's angle, from 70 (2x) to -90 (20x). zoomMax stays 0 until
	/// SetZoomMultiplier sets it.
	/// </summary>
	float scopeRadius, scopeY, currZRot, zoomMax;
	/// <summary>
	/// Seconds of night vision used so far, kept separately for the primary and secondary guns so
	/// each has its own budget.
	/// </summary>
	float primNightVisionUsed, secNightVisionUsed;
	GunAttributes primAttributes, secAttributes;
	Tweener zoomShakeTweenX, zoomShakeTweenY;
	public GameObject dummyZoomShake;
	public GameObject dummyFireMove;
	/// <summary>
	/// Smoothed shake offset added to the view rotation while in the ready position, with its
	/// SmoothDamp velocity.
	/// </summary>
	Vector3 shakeValCurr, shakeValVel;
	Tweener fireUpTween, fireDownTween;
	float zombieDamage = 0f;
	List<Vector3> hitPoints = new List<Vector3> ();
	List<Vector3> vertsSelected = new List<Vector3> ();
	bool isNewZoom = true;

	/// <summary>
	/// rotTarget is where input wants the camera to point. currRot is the smoothed rotation
	/// actually applied, as Euler angles.
	/// </summary>
	Vector3 rotTarget, currRot;
	Vector3 rotVel = Vector3.zero;

	bool isWalkRight, isWalkLeft;
	float walkSpeed = 4f;
	float walkRadius = 4f;
	/// <summary>
	/// Anchors for walking: the start position limits how far the player can stray, startY is the
	/// centre of the yaw limit, and startForward fixes the strafe axis.
	/// </summary>
	Vector3 startPos;
	float startY;
	Vector3 startForward;


	/// <summary>
	/// Stays effectively unlimited unless a LimitedAmmo constraint overwrites it.
	/// </summary>
	int numAmmo = 999999999;
	bool isAmmoLimited = false;
	GameObject[] ammoSprites;

	/// <summary>
	/// In survive mode the countdown turns yellow instead of fading from green to red.
	/// </summary>
	float timeLimitSeconds;
	bool isTimeLimited = false;
	bool isSurviveMode = false;
	float missionStartTime;

	// Use this for initialization
	IEnumerator Start ()
	{	
		// Touches on lookAroundButton drive three handlers: drag rotates, press release applies a
		// correction, and double tap toggles the scope.
		UIEventListener.Get (scopeButton).onClick += ClickedScopeButton;
		UIEventListener.Get (lookAroundButton).onDrag += DraggedView;
		UIEventListener.Get (lookAroundButton).onPress += DraggedViewPress;
		UIEventListener.Get (lookAroundButton).onDoubleClick += DoubleClickedView;
		UIEventListener.Get (triggerButton).onClick += ClickedTrigger;
		UIEventListener.Get (zoomButton).onDrag += DraggedZoom;
		UIEventListener.Get (nightVisionButton).onClick += ClickedNightVision;
		UIEventListener.Get (swapWeaponsButton).onClick += ClickedSwapWeapons;
		UIEventListener.Get (pauseButton).onClick += ClickedPause;
		// Both move buttons share PressedMove; the lambda supplies the direction and passes NGUI's
		// pressed flag through.
		UIEventListener.Get (moveRightButton).onPress += (go, up) => PressedMove (true, up);
		UIEventListener.Get (moveLeftButton).onPress += (go, up) => PressedMove (false, up);

		// The fire, scope and swap controls stay hidden until StartMission reveals them after its
		// delays.
		nightVisionButton.SetActive (false);
		swapWeaponsButton.SetActive (false);
		// The starting night-vision scale is the size at 2x zoom; Update scales it down as zoom
		// grows.
		nightVisionBeginScale = nightVision.transform.localScale.x;
		// The zoom handle's x offset is the scope radius, which DraggedZoom uses to map touch
		// height to handle angle.
		scopeRadius = zoomButton.transform.localPosition.x;
		scopeView.SetActive (false);
		triggerButton.SetActive (false);
		swapWeaponsButton.SetActive (false);
		scopeButton.SetActive (false);
		rotTarget = charCam.localRotation.eulerAngles;
		currRot = rotTarget;
		nightVision.gameObject.SetActive (false);

		missionStartTime = Time.time;

		nguiCamera.allowMultiTouch = true;

		// The coroutine waits one frame and then logs the multitouch flag.
		yield return null;

		Debug.Log ("MULTITOUCH: " + nguiCamera.allowMultiTouch);
	}

	/// <summary>
	/// Equips the primary gun and sets the walk radius, then reveals the controls in steps: damage
	/// UI after 1 s and fire controls after 1.2 s in total. It has to be started with
	/// StartCoroutine.
	/// </summary>
	public IEnumerator StartMission()
	{

		InGameWeaponManager.instance.EquipGun (InGameWeaponManager.instance.GetPrimaryGun ());
		InitCurrentWeapon ();
		// The attributes come with upgrades applied, and their nightVisionTime is the budget
		// Update counts against.
		primAttributes = WeaponsManager.instance.GetPrimaryGun().GetAttributesWithUpgrades();
		if (InGameWeaponManager.instance.HasSecondaryWeapon())
		{
			secAttributes = WeaponsManager.instance.GetSecondaryGun().GetAttributesWithUpgrades();
		}
		if (!MenuDirector.instance.GetCurrentMission().setting.isPlatform)
		{
			walkRadius = MenuDirector.instance.GetCurrentMission().setting.walkDistance;
		}
		else // platform mode
		{
			// With a radius of zero, any step fails the distance check in Update, so the player
			// cannot walk.
			walkRadius = 0f;
		}

		// Replaces the time taken in Start, so the countdown runs from the moment ZombieManager
		// reports.
		missionStartTime = ZombieManager.instance.GetMissionStartTime();

		yield return new WaitForSeconds(0.5f);

		yield return new WaitForSeconds(0.5f);
		if (damageManager)
		{
			damageManager.gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(0.2f);

		if (triggerButton)
		{
			triggerButton.SetActive(true);
			if (InGameWeaponManager.instance.HasSecondaryWeapon())
			{
				swapWeaponsButton.SetActive(true);
			}
			scopeButton.SetActive(true);
		}
	}

	/// <summary>
	/// Builds the objective text and the HUD extras from the mission constraints. With no
	/// constraints list, only the kill-all message is shown.
	/// </summary>
	void SetInstructionsAndGraphics(Mission m)
	{
		instructionsLabel.text = string.Empty;
		timeLeftLabel.gameObject.SetActive (false);
		bulletsLeftContainer.SetActive (false);

		if (m.missionConstraints == null)
		{
			instructionsLabel.text = MissionManager.instance.GetKillAllMessage(m);
			return;
		}

		// The first pass picks the main objective. If several match, the last one in the list sets
		// the label.
		for (int i = 0; i < m.missionConstraints.Count; i ++)
		{
			if (m.missionConstraints[i].missionType == MissionType.KillAll)

			{
				instructionsLabel.text = MissionManager.instance.GetKillAllMessage(m);
			}
			else if (m.missionConstraints[i].missionType == MissionType.KillNumZombies)
			{
				instructionsLabel.text = "Kill " + (int)m.missionConstraints[i].parm1 + " Zombies";
			}
			else if (m.missionConstraints[i].missionType == MissionType.NoLimbs)
			{
				instructionsLabel.text = "Remove All Limbs - [FF0000]Do Not Kill[-]";
			}
			else if (m.missionConstraints[i].missionType == MissionType.NoHands)
			{
				instructionsLabel.text = "Remove All Hands - [FF0000]Do Not Kill[-]";
			}
			else if (m.missionConstraints[i].missionType == MissionType.JustSurvive)
			{
				instructionsLabel.text = "Just Survive!";
			}

		}

		// The second pass adds modifiers on top of the objective: a headshot note, the countdown
		// and the ammo row.
		for (int i = 0; i < m.missionConstraints.Count; i ++)
		{
			if (m.missionConstraints[i].missionType == MissionType.OnlyHeadshots)

			{
				instructionsLabel.text += "\n[FF0000]Only Headshots[-]";
			}
			
			if (m.missionConstraints[i].missionType == MissionType.TimeLimit)

			{
				isTimeLimited = true;
				timeLeftLabel.gameObject.SetActive(true);
				timeLimitSeconds = m.missionConstraints[i].parm1;
				// A negative parm2 marks survive mode, which only changes the countdown colour.
				isSurviveMode = m.missionConstraints[i].parm2 < 0f;
			}
			
			if (m.missionConstraints[i].missionType == MissionType.LimitedAmmo)
				
			{
				isAmmoLimited = true;
				numAmmo = (int)m.missionConstraints[i].parm1;
				bulletsLeftContainer.SetActive(true);
				// One sprite per round, each 25 units further left. With parm1 = 5 the offsets are
				// 0, -25, -50, -75 and -100.
				ammoSprites = new GameObject[numAmmo];
				for (int j = 0; j < numAmmo; j ++)
				{
					ammoSprites[j] = NGUITools.AddChild(bulletsLeftContainer, bulletPrefab);
					Vector3 pos = ammoSprites[j].transform.localPosition;
					pos.x -= 25 * j;
					ammoSprites[j].transform.localPosition = pos;
				}
			}
		}
	}

	/// <summary>
	/// Places the camera at the mission's start point and records it as the walking centre before
	/// building the HUD text.
	/// </summary>
	public void SetMission(Mission m)
	{
		{
			SetInitialY(m.setting.initialYRotation);
			charCam.position = m.setting.initialStartPoint;
			startPos = charCam.position;
			SetInstructionsAndGraphics(m);
		}
	}
	
	/// <summary>
	/// Sets the yaw target and the applied rotation together so there is no smoothing sweep. It
	/// also records startForward, the reference for the strafe axis and the yaw limit.
	/// </summary>
	public void SetInitialY(float yAngle)
	{
		startY = yAngle;
		rotTarget.y = yAngle;
		currRot = rotTarget;
		charCam.localRotation = Quaternion.Euler(currRot);
		startForward = charCam.forward;
	}
	
	/// <summary>
	/// Puts the scope at a zoom level: sets the FOV, stores the upper zoom limit, and turns the
	/// handle to match. isNewZoom makes Update refresh the zoom label.
	/// </summary>
	public void SetZoomMultiplier(float zoomMult, float zoomMax)
	{
		currZoomFOV = FOVForZoom(zoomMult);
		this.zoomMax = zoomMax;
		currZRot = HandlePosForZoom(zoomMult);
		zoomRoot.transform.localRotation = Quaternion.Euler(0f, 0f, currZRot);
		isNewZoom = true;
	}
	
	/// <summary>
	/// Turns a magnification into a vertical FOV in degrees: 2x gives 2·atan(1/3.6) ≈ 31.05°, and
	/// 20x gives about 3.18°.
	/// </summary>
	public float FOVForZoom(float zoomAmt)
	{
		return 2f * Mathf.Rad2Deg * Mathf.Atan(1f/(zoomAmt*1.8f));
	}
	
	public float ZoomForScopePosition(float zRot)
	{
		// Maps handle angle linearly to zoom, clamped: 70 gives 2x, -90 gives 20x, and -10 gives
		// 11x.
		float f = Mathf.InverseLerp(70f, -90f, zRot);
		return Mathf.Lerp(2f, 20f, f);
	}
	
	public float HandlePosForZoom(float zoom)
	{
		// The inverse of ZoomForScopePosition, clamped: 11x gives -10 and 20x gives -90.
		float f = Mathf.InverseLerp(2f, 20f, zoom);
		return Mathf.Lerp(70f, -90f, f);
	}
	
	float ZoomForFOV(float fov)
	{
		// The inverse of FOVForZoom, since 0.5555556 is 1/1.8. A FOV of 31.05° gives back 2x.
		return 0.5555556f / Mathf.Tan(fov / 2f / Mathf.Rad2Deg );
	}

	/// <summary>
	/// Returns the shortest angular gap in degrees, from 0 to 180.
	/// </summary>
	float GetAngleDistance(float ang1, float ang2)
	{
		// These loops fold both angles into 0 to 360, so -30 becomes 330.
		for (; ang1 < 0f; ang1 += 360f);
		for (; ang1 > 360f; ang1 -= 360f);
		for (; ang2 < 0f; ang2 += 360f);
		for (; ang2 > 360f; ang2 -= 360f);

		// Example: 350 and 10 differ by 340 directly, but going around through 360 gives 10 + 360
		// - 350 = 20, which is returned.
		float dist = Mathf.Abs (ang1 - ang2);

		if (ang1 < ang2)
		{
			if (Mathf.Abs (ang1 + 360f - ang2) < dist)
			{
				return Mathf.Abs (ang1 + 360f - ang2);
			}
		}
		else
		{
			if (Mathf.Abs (ang2 + 360f - ang1) < dist)
			{
				return Mathf.Abs (ang2 + 360f - ang1);
			}
		}

		return dist;
	}

	// Update is called once per frame
	void Update ()
	{
		// The audio listener follows whichever camera is rendering: the bullet-time camera while
		// it is active, otherwise the player camera.
		if (BulletCamera.instance.bulletCamera.gameObject.activeInHierarchy)
		{
			Utilities.CopyTransform(BulletCamera.instance.bulletCamera.transform, audioListener);
		}
		else
		{
			Utilities.CopyTransform(charCam.transform, audioListener);
		}

		if (scopeView.activeInHierarchy)
		{
			// While scoped, the FOV eases over about 0.1 s toward the zoom chosen by the handle
			// angle.
			currZoomFOV = Mathf.SmoothDamp(currZoomFOV, FOVForZoom(ZoomForScopePosition(currZRot)), ref zoomVel, 0.1f);
			charCam.camera.fieldOfView = currZoomFOV;
			// The night-vision overlay shrinks as zoom grows: at 2x it keeps its starting scale,
			// and at 4x it is half size.
			nightVision.transform.localScale = (Vector3.one * (nightVisionBeginScale / (ZoomForFOV (currZoomFOV) / 2f)));
			if (isNewZoom)
			{
				zoomAmountLabel.text = ZoomForScopePosition(currZRot).ToString ("N1") + "X";
				isNewZoom = false;
			}

		}
		else if (InGameWeaponManager.instance.GetCurrentWeapon())
		{
			if (InGameWeaponManager.instance.GetCurrentWeapon().weaponType == WeaponType.Handgun ||
			    InGameWeaponManager.instance.GetCurrentWeapon().weaponType == WeaponType.Shotgun)
			{
				// Handguns and shotguns ease toward zoomGoal, which ClickedScopeButton and
				// DoReturnToIdleStuff set.
				currZoomFOV = Mathf.SmoothDamp(currZoomFOV, zoomGoal, ref zoomVel, 0.1f);
				charCam.camera.fieldOfView = currZoomFOV;
			}
		}
		
		currRot = Vector3.SmoothDamp(currRot, rotTarget, ref rotVel, 0.075f);
		
		if (isReadyPosition)
		{
			// The shake object's localPosition.x feeds pitch and its localScale.x feeds yaw, so
			// the two tweens from StartShakingScope draw a 2D wobble.
			shakeValCurr = Vector3.SmoothDamp(shakeValCurr, 
			                                  new Vector3(dummyZoomShake.transform.localPosition.x, 0f, 0f) + 
			                                  new Vector3(0f, dummyZoomShake.transform.localScale.x, 0f), ref shakeValVel, 0.2f);
			// The offset stays in currRot, so the next frame's SmoothDamp starts from the shaken
			// value and pulls back toward rotTarget. dummyFireMove adds the recoil kick the same
			// way.
			currRot += shakeValCurr + dummyFireMove.transform.localPosition;
		}
		
		charCam.localRotation = Quaternion.Euler(currRot);

		if (isWalkLeft || isWalkRight)
		{
			// A footstep AudioSource is added the first time the player walks and reused after
			// that.
			if (charCam.audio == null)
			{
				charCam.gameObject.AddComponent<AudioSource>();
				charCam.audio.clip = footstepClip;
			}
			if (!charCam.audio.isPlaying)
			{
				charCam.audio.Play();
			}
			Vector3 forwardFlat = startForward; forwardFlat.y = 0;
			// Crossing up with the flattened start facing gives that facing's right-hand
			// direction. Walking always strafes along this fixed line, whatever the current view.
			Vector3 axis = Vector3.Cross(Vector3.up, forwardFlat).normalized;

			if (!isWalkRight)
			{
				axis *= -1;
			}
			axis *= Time.deltaTime * walkSpeed;

			Vector3 pos = charCam.position;
			pos += axis;

			Vector3 flatRot = rotTarget;
			flatRot.y = startY;
			// While walking, the yaw target eases back toward the starting heading at a rate of 3
			// per second.
			rotTarget.y = Mathf.LerpAngle(rotTarget.y, flatRot.y, Time.deltaTime * 3f);

			// A step that would leave the circle of walkRadius around startPos is dropped, so the
			// player stops at the edge.
			if ((pos-startPos).magnitude <= walkRadius)
				{
					charCam.position = pos;
				}
		}

		// Each arrow sprite shows only while one more step in that direction would stay inside the
		// walk radius.
		if (CanWalkRight())
		{
			moveRightButton.GetComponent<UISprite>().enabled = true;
		}
		else
		{
			moveRightButton.GetComponent<UISprite>().enabled = false;
		}

		if (CanWalkLeft())
		{
			moveLeftButton.GetComponent<UISprite>().enabled = true;
		}
		else
		{
			moveLeftButton.GetComponent<UISprite>().enabled = false;
		}

		if (primAttributes != null)
		{

			if (nightVision.gameObject.activeInHierarchy || nightVisionButton.activeInHierarchy)
			{
				float val = 0f;
				float max = 1f;
				// The budget is chosen by comparing the held weapon's ID with the primary
				// weapon's. Any other weapon uses the secondary budget.
				if (InGameWeaponManager.instance.GetCurrentWeapon().weaponID.Equals(GameStateManager.instance.GetPrimaryWeapon().weaponID))
				{
					if (nightVision.gameObject.activeInHierarchy)
					{
						primNightVisionUsed += Time.deltaTime;
					}
					val = primNightVisionUsed;
					max = primAttributes.nightVisionTime;
				}
				else
				{
					if (nightVision.gameObject.activeInHierarchy)
					{
						secNightVisionUsed += Time.deltaTime;
					}
					val = secNightVisionUsed;
					max = secAttributes.nightVisionTime;
				}
				// The bar shows the fraction left. For example, nightVisionTime 10 and 4 s used
				// gives 0.6.
				nightVisionProgress.value = 1f - val/max;
				if (val/max >= 1f && nightVision.gameObject.activeInHierarchy)
				{
					// Toggling through the click handler when the budget runs out also restores
					// the darkener in dark missions.
					ClickedNightVision(null);
				}
			}
		}

		if (isTimeLimited)
		{
			float usedTime = Time.time - missionStartTime;
			float leftTime = timeLimitSeconds - usedTime;
			if (isSurviveMode)
			{
				timeLeftLabel.color = Color.yellow;

			}
			else
			{
				// The colour fades from green at the start to red when the time is up. Halfway
				// through it is midway between them.
				timeLeftLabel.color = Color.Lerp (Color.green, Color.red, usedTime / timeLimitSeconds);
			}
			timeLeftLabel.text = Director.GetNiceCountdown (leftTime); 
		}
	}

	/// <summary>
	/// Runs the same one-frame step as walking to the right in Update and reports whether it would
	/// stay within walkRadius.
	/// </summary>
	bool CanWalkRight()
	{
		Vector3 forwardFlat = startForward; forwardFlat.y = 0;
		Vector3 axis = Vector3.Cross(Vector3.up, forwardFlat).normalized;
		axis *= Time.deltaTime * walkSpeed;
		
		Vector3 pos = charCam.position;
		pos += axis;

		if ((pos-startPos).magnitude > walkRadius)
			{
				return false;
			}

		return true;
	}

	/// <summary>
	/// The mirror of CanWalkRight, using the negated strafe axis.
	/// </summary>
	bool CanWalkLeft()
	{
		Vector3 forwardFlat = startForward; forwardFlat.y = 0;
		Vector3 axis = -Vector3.Cross(Vector3.up, forwardFlat).normalized;
		axis *= Time.deltaTime * walkSpeed;
		
		Vector3 pos = charCam.position;
		pos += axis;
		
		if ((pos-startPos).magnitude > walkRadius)
		{
			return false;
		}
		
		return true;
	}

	bool isSwapping = false;
	void ClickedSwapWeapons(GameObject g) //when the swap button (gun icon) is clicked, this is called
	{
		// A tap while the arms are still going down is ignored, so one swap is made.
		if (isSwapping)
		{
			return;
		}
		isSwapping = true;
		GameObject root = InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().armsRoot;
		Vector3 goal = root.transform.localPosition;
		goal.y -= 0.5f; //make it go down 0.5 units
		// The swap itself happens only in SwapInNew, after the arms finish their 0.2 s drop.
		HOTween.To (root.transform, 0.2f, new TweenParms().Prop ("localPosition", goal).OnComplete (delegate() { SwapInNew(); }));
		AudioSource.PlayClipAtPoint(switchWeaponClips[0], root.gameObject.transform.position);

	}

	/// <summary>
	/// Resets zoom for the held gun. A sniper starts at 2x (about 31° FOV, handle at 70) with its
	/// upgraded maxZoom as the limit, and other guns return to a 50° FOV.
	/// </summary>
	void InitCurrentWeapon()
	{
		if (InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().weaponType == WeaponType.Sniper)
		{
			SetZoomMultiplier(2f, InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().GetAttributesWithUpgrades().maxZoom);
		}
		else
		{
			currZoomFOV = 50f;
			zoomGoal = 50f;
		}
	}

	/// <summary>
	/// Clears the swap guard, switches guns, and re-runs the zoom setup for the new gun.
	/// </summary>
	void SwapInNew() //function called after the swap animation is finished (after the gun has gone down)
	{
		isSwapping = false;
		InGameWeaponManager.instance.SwapWeapons ();
		InitCurrentWeapon ();
		AudioSource.PlayClipAtPoint (switchWeaponClips[1], InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().armsRoot.gameObject.transform.position);
	}

	public bool IsZoomedOut()
	{
		return !isReadyPosition;
	}

	void ClickedScopeButton (GameObject g)

	{
		if (!MenuDirector.instance.IsGameActive())
		{
			return;
		}

		// isScoping blocks repeat taps until the gun's DoneScopeIn or DoneScopeOut callback clears
		// it.
		if (isScoping)
		{
			return;
		}
		isScoping = true;

		Debug.Log ("Clikced scope");
		if (isReadyPosition)
		{
			// Scope-out flips to idle state at once and changes the HUD without waiting for the
			// animation; only isScoping waits for the callback.
			InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().IdlePosition(DoneScopeOut);
			isReadyPosition = false;
			DoReturnToIdleStuff();
		}
		else
		{ 
			swapWeaponsButton.SetActive(false);
			// For handguns and shotguns, the ready position narrows the FOV to the gun's maxZoom,
			// which Update eases toward.
			zoomGoal = FOVForZoom (InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().GetAttributesWithUpgrades().maxZoom);
			InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().ReadyPosition(DoneScopeIn);
		}
	}

	float zoomGoal = 50f;

	/// <summary>
	/// Undoes DoReadyPositionStuff: restores the swap button, the 50° sniper view, drag sensitivity
	/// and the weapon camera. It also turns night vision off and puts the darkener back.
	/// </summary>
	void DoReturnToIdleStuff()
	{
		if (InGameWeaponManager.instance.HasSecondaryWeapon())
		{
			swapWeaponsButton.SetActive(true);
		}
		if (InGameWeaponManager.instance.GetCurrentWeapon().weaponType == WeaponType.Sniper)
		{
			charCam.camera.fieldOfView = 50f;
			scopeView.SetActive(false);
			dragSens *= 10;
			InGameWeaponManager.instance.GetWeaponCamera().camera.enabled = true;
		}
		else if (InGameWeaponManager.instance.GetCurrentWeapon().weaponType == WeaponType.Handgun ||
				 InGameWeaponManager.instance.GetCurrentWeapon().weaponType == WeaponType.Shotgun)
		{
			zoomGoal = 50f;
		}
		nightVisionButton.SetActive(false);
		nightVision.gameObject.SetActive (false);
		Director.instance.darkener.layer = LayerMask.NameToLayer ("Gun");

		// Night vision may have hidden the darkener, so it is shown again when the mission has
		// darkness.
		if (MenuDirector.instance.GetCurrentMission ().atmosphere != null) 
		{
			if (MenuDirector.instance.GetCurrentMission ().atmosphere.darkness > 0f) {
				Director.instance.darkener.SetActive (true);
			}
		}
	}
	
	/// <summary>
	/// Restarts the two looping tweens that drive scope sway. Higher stability means less sway: at
	/// stability 0.5 the range is 0.09, and at 1 there is none.
	/// </summary>
	void StartShakingScope()
	{
		if (zoomShakeTweenX != null)
		{
			zoomShakeTweenX.Kill ();
		}
		if (zoomShakeTweenY != null)
		{
			zoomShakeTweenY.Kill ();
		}

		float range = 0.18f;
		float time = 1.2f;
		range = Mathf.Lerp (range, 0f, InGameWeaponManager.instance.GetAttributes ().stability);

		dummyZoomShake.transform.localPosition = new Vector3 (-range, 0f, 0f);
		// X swings from -range to +range over 1.2 s and back. Starting at 0.6 s puts it at the
		// centre, so the sway begins with no jump.
		zoomShakeTweenX = HOTween.To (dummyZoomShake.transform, time, new TweenParms ().Prop ("localPosition", new Vector3 (range, 0f, 0f)).Ease (EaseType.Linear).Loops (-1, LoopType.Yoyo));
		zoomShakeTweenX.GoTo (time * 0.5f);
		
		dummyZoomShake.transform.localScale = new Vector3 (range, 1f, 1f);
		// Y uses a 0.96 s period, so the two axes drift out of step. It also starts at its
		// midpoint.
		zoomShakeTweenY = HOTween.To (dummyZoomShake.transform, time * 0.8f, new TweenParms ().Prop ("localScale", new Vector3 (-range, 1f, 1f)).Ease (EaseType.Linear).Loops (-1, LoopType.Yoyo));
		zoomShakeTweenY.GoTo (time * 0.4f);
		// Resetting the smoothing state keeps the previous scope's offset from carrying over.
		shakeValCurr = Vector3.zero;
		shakeValVel = Vector3.zero;
	}
	
	void DoReadyPositionStuff()
	{
		// While scoped the darkener moves to the Default layer. DoReturnToIdleStuff puts it back
		// on the Gun layer.
		Director.instance.darkener.layer = LayerMask.NameToLayer ("Default");
		if (InGameWeaponManager.instance.GetCurrentWeapon().weaponType == WeaponType.Sniper)
		{
			scopeView.SetActive(true);
			nightVisionButton.SetActive(true);
			dragSens /= 10;
			// The weapon camera is off while the sniper scope view is shown.
			InGameWeaponManager.instance.GetWeaponCamera().camera.enabled = false;
		}
		else if (InGameWeaponManager.instance.GetCurrentWeapon().weaponType == WeaponType.Handgun)
		{
		}
		
		
		
		StartShakingScope ();
	}
	
	/// <summary>
	/// Does nothing unless in the ready position. Otherwise it follows the same idle transition as
	/// the scope button.
	/// </summary>
	public void ZoomOut()
	{
		if (isReadyPosition)
		{
			InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().IdlePosition(DoneScopeOut);
			isReadyPosition = false;
			DoReturnToIdleStuff();
		}
	}

	/// <summary>
	/// Zooms out and then lowers the arms 0.5 units over 0.5 s, with no swap afterwards.
	/// </summary>
	public void EndMission()
	{
		ZoomOut ();

		GameObject root = InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().armsRoot;
		Vector3 goal = root.transform.localPosition;
		goal.y -= 0.5f; //make it go down 0.5 units
		HOTween.To (root.transform, 0.5f, new TweenParms().Prop ("localPosition", goal));
	}
	
	/// <summary>
	/// Called by the gun when it reaches the ready position. Only here does isReadyPosition become
	/// true, which turns on shake and recoil in Update.
	/// </summary>
	void DoneScopeIn()
	{
		isReadyPosition = true;
		DoReadyPositionStuff();
		isScoping = false;

		TutorialManager.instance.CompletedStep (TutorialStep.Zoom);
	}

	void DoneScopeOut()
	{
		isScoping = false;
	}

	void ClickedPause(GameObject g)
	{
		if (!MenuDirector.instance.IsGameActive())
		{
			return;
		}

		// A time scale of 0 freezes scaled time, including Time.deltaTime steps and WaitForSeconds
		// waits, until it is restored elsewhere.
		Time.timeScale = 0f;
		MenuDirector.instance.ShowPauseScreen ();
	}

	void PressedMove(bool isRight, bool isDown)
	{
		Debug.Log ("Got pressed move");
		// The tutorial step is credited before the game-active check, so a press counts even while
		// inactive.
		TutorialManager.instance.CompletedStep (TutorialStep.Move);
		if (!MenuDirector.instance.IsGameActive())
		{
			return;
		}
		// Releasing either button stops both directions. A press sets one direction and clears the
		// other.
		if (!isDown)
		{
			Debug.Log ("Up");
			isWalkLeft = false;
			isWalkRight = false;
		}
		else
		{
			Debug.Log ("Down");
			if (isRight)
			{
				isWalkLeft = false;
				isWalkRight = true;
			}
			else
			{
				isWalkRight = false;
				isWalkLeft = true;
			}
		}
	}

	void ClickedTrigger(GameObject g)
	{
		if (!MenuDirector.instance.IsGameActive())
		{
			return;
		}
		Debug.Log ("Clicked trigger");
		if (isAmmoLimited)
		{
			// With limited ammo, a tap at zero does nothing. Otherwise the leftmost remaining
			// bullet sprite is removed.
			if (numAmmo <= 0)
			{
				return;
			}
			NGUITools.Destroy(ammoSprites[numAmmo-1]);
			numAmmo --;
		}
			
		Ray r = new Ray (charCam.position, charCam.forward);
		RaycastHit hit;
		MenuDirector.instance.shotsTaken ++;
		bool hasCollided = false;
		// The shotgun first tries a straight 60-unit ray. If that misses, it tries up to 8 rays
		// tilted by up to about 1.4° (0.25 over 10) in random directions and stops at the first
		// hit.
		if (InGameWeaponManager.instance.GetCurrentWeapon().weaponType == WeaponType.Shotgun)
		{
			hasCollided = Physics.Raycast (r, out hit, 60f, zombieCollisionLayer);
			if (!hasCollided)
			{
				int tries = 8;
				for(int i=0; i<tries; i++) {
					Vector3 up = charCam.up * Random.Range(0f, 0.25f);
					up = Quaternion.AngleAxis(Random.Range(0f, 360f), charCam.forward) * up;
					Vector3 dir = (charCam.forward * 10) + up;
					r = new Ray (charCam.position,dir.normalized);
					hasCollided = Physics.Raycast (r, out hit, 60f, zombieCollisionLayer);
					if (hasCollided)
					{
						break;
					}
				}
			}
		}
		else
		{
			hasCollided = Physics.Raycast (r, out hit, 1000f, zombieCollisionLayer);
		}
		if (hasCollided)
		{
			Debug.Log ("Hit zombie");
			Zombie zombie = NGUITools.FindInParents<Zombie>(hit.collider.gameObject);
			if (zombie == null)
			{
				// A collider on the zombie layer with no Zombie above it counts as a plain miss
				// for firing.
				InGameWeaponManager.instance.FireCurrentGun (false);
			}
			else
			{
				MenuDirector.instance.shotsHit ++;
				// Power is a percentage: 80 gives 0.8 head damage.
				float hitDamage = InGameWeaponManager.instance.GetAttributes().power / 100f;
				float dist = (r.origin - hit.point).magnitude;
				// Bullet time plays only for a head hit that would reach the head's death
				// threshold, and only from more than 5 units away.
				if (zombie.headColl == hit.collider && hitDamage + zombie.GetCurrentHeadDamage() >= zombie.GetDeadHeadDamage () && dist > 5f)
				{
					bool useBulletTime = true;
					if (GameStateManager.instance.GetIsBulletTimeDisabled())
					{
						useBulletTime = false;
					}
					InGameWeaponManager.instance.FireCurrentGun (useBulletTime);
					Gun gun = InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>();
					TutorialManager.instance.CompletedStep(TutorialStep.ShotHead);
					if (useBulletTime)
					{
						// In bullet time, the zombie is shot only when the bullet camera's
						// callback runs, not right away.
						BulletCamera.instance.ShowBullet(InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().barrelExit.position, hit.point,
					                                 InGameWeaponManager.instance.GetCurrentWeapon().GetComponent<Gun>().GetBulletPrefab(),
					                                              () => ZombieManager.instance.ShootZombie(zombie, r, hit),
					                                              gun is Handgun || gun is SniperRifle);
					}
					else
					{
						ZombieManager.instance.ShootZombie(zombie, r, hit);
					}
				}
				else
				{
					ZombieManager.instance.ShootZombie (zombie, r, hit);
					InGameWeaponManager.instance.FireCurrentGun(false);
				}
			}
		}
		else
		{
			InGameWeaponManager.instance.FireCurrentGun (false);
		}

		// Every shot, hit or miss, reports its loudness to ZombieManager.
		ZombieManager.instance.ShotFired (InGameWeaponManager.instance.GetAttributes ().loudness, hit);
		bool needZoomOut;
		// The fire buttons stay hidden for the reload time. A gun that needs zooming out after
		// firing leaves the scope after 0.25 s.
		float reloadTime = InGameWeaponManager.instance.GetReloadTime(out needZoomOut);
		StartCoroutine (DoHideFireButtons(reloadTime));
		if (needZoomOut && scopeView.activeInHierarchy)
		{
			StartCoroutine (DoZoomOut());
		}
		else if (isReadyPosition)
		{
			float rec = InGameWeaponManager.instance.GetAttributes ().recoil;
			// Recoil is a percentage. At 50 the view kicks 1.55 degrees, then FireBackDown returns
			// it over 1.3 s.
			float recoilKick = Mathf.Lerp (0.1f, 3f, rec / 100f);
			fireUpTween = HOTween.To (dummyFireMove.transform, 0.1f, new TweenParms ().Prop ("localPosition", new Vector3(-recoilKick, 0f, 0f)).OnComplete (FireBackDown));
		}
	}

	IEnumerator DoZoomOut()
	{
		yield return new WaitForSeconds (0.25f);
		ZoomOut ();
	}

	void FireBackDown()
	{
		float rec = InGameWeaponManager.instance.GetAttributes ().recoil;
		float recTime = Mathf.Lerp (0.1f, 2.5f, rec / 100f);
		fireDownTween = HOTween.To (dummyFireMove.transform, recTime, new TweenParms ().Prop ("localPosition", new Vector3(0f, 0f, 0f)));
	}

	/// <summary>
	/// The trigger comes back only if the game is still active. The swap button comes back only
	/// with a secondary gun and while not in the ready position.
	/// </summary>
	IEnumerator DoHideFireButtons(float reloadTime)
	{
		triggerButton.gameObject.SetActive (false);
		swapWeaponsButton.gameObject.SetActive (false);
		yield return new WaitForSeconds (reloadTime);
		if (MenuDirector.instance.IsGameActive())
		{
			triggerButton.gameObject.SetActive(true);
			if (InGameWeaponManager.instance.HasSecondaryWeapon() && !isReadyPosition)
			{
				swapWeaponsButton.gameObject.SetActive(true);
			}
		}
	}

	void ClickedNightVision(GameObject g)
	{
		if (!MenuDirector.instance.IsGameActive())
		{
			return;
		}

		// Toggles the overlay. In dark missions the darkener is shown exactly when night vision is
		// off.
		nightVision.gameObject.SetActive (!nightVision.gameObject.activeInHierarchy);
		if (MenuDirector.instance.GetCurrentMission ().atmosphere != null) 
		{
			if (MenuDirector.instance.GetCurrentMission ().atmosphere.darkness > 0f)
			{
				Director.instance.darkener.SetActive (!nightVision.gameObject.activeInHierarchy);
			}
		}
	}

	/// <summary>
	/// Turns a drag delta into a rotation target. With default settings both axes are negated, and
	/// the yaw line's minus sign cancels the x flip.
	/// </summary>
	void RotateView(Vector2 delta)
	{
		TutorialManager.instance.CompletedStep (TutorialStep.Look);
		if (!GameStateManager.instance.GetIsInvertedX())
		{
			delta.x = -delta.x;
		}
		
		if (!GameStateManager.instance.GetIsInvertedY())
		{
			delta.y = -delta.y;
		}
		
		// Example: dragSens 0.2 and sensitivity 0.5 give 0.2 × 1.1 = 0.22 degrees per pixel.
		float multiplier = dragSens * ((GameStateManager.instance.GetSensitivity() + 0.05f) * 2f);
		Vector3 target = rotTarget;
		// A yaw step that would take the view more than 90° from the start heading is dropped.
		// Pitch is limited to 55° from level in the same way.
		if (GetAngleDistance (target.y + delta.x * -multiplier, startY) > 90f)
		{
			
		}
		else
		{
			target.y += delta.x * -multiplier;
		}
		if (GetAngleDistance (target.x + delta.y * multiplier, 0f) > 55f)
		{
			
		}
		else
		{
			target.x += delta.y * multiplier;
		}
		rotTarget = target;
	}

	Vector2 lastDelta;

	void DraggedView (GameObject g, Vector2 delta)
	{
		if (!MenuDirector.instance.IsGameActive())
		{
			return;
		}
		lastDelta = delta;
		RotateView (delta);
	}

	void DraggedViewPress(GameObject g, bool isDown)
	{
		if (!MenuDirector.instance.IsGameActive())
		{
			return;
		}
		if (!isDown)
		{
			// On release, the last drag delta is applied in reverse, cancelling the final drag
			// step.
			RotateView(-lastDelta);
		}
	}

	void DoubleClickedView(GameObject g)
	{
		if (scopeButton.activeInHierarchy)
		{
			// The double tap toggles the scope only if it lands more than 80 pixels from the
			// trigger button on screen, so fast taps on the trigger do not toggle it.
			if (Vector2.Distance(UICamera.lastTouchPosition, UICamera.current.cachedCamera.WorldToScreenPoint(triggerButton.transform.position)) > 80f)
			{
				ClickedScopeButton(scopeButton.gameObject);
			}
		}
	}
	
	void DraggedZoom (GameObject g, Vector2 delta)
	{
		if (!MenuDirector.instance.IsGameActive())
		{
			return;
		}
		TutorialManager.instance.CompletedStep (TutorialStep.ZoomHandle);
		isNewZoom = true;
		// The handle angle comes from the touch's absolute screen height, not the drag delta.
		Vector2 pos = UICamera.lastTouchPosition;
		pos.x /= Screen.width;
		pos.y /= Screen.height;

		// Example: with scopeRadius 100, touch height times 720 is mapped across 202.9 to 517.1,
		// so mid-screen (360) gives a handle angle of 0.
		float max = scopeRadius * Mathf.PI / 2f + 360f;
		float min = 360f - scopeRadius * Mathf.PI / 2f;
		float yVal = pos.y * 2f * 360f;
		float fVal = Mathf.InverseLerp (min, max, yVal);
		float zVal = Mathf.LerpAngle (-90f, 90f, fVal);
		// The handle stops at 70 (2x) and at the angle for zoomMax. With zoomMax 10 that is about
		// -1.1.
		if (zVal > 70f)
		{
			zVal = 70f;
		}
		if (zVal < HandlePosForZoom (zoomMax))
		{
			zVal = HandlePosForZoom (zoomMax);
		}
		currZRot = zVal;
		zoomRoot.transform.localRotation = Quaternion.Euler (0f, 0f, zVal);
	}

	float zoomVel;
	bool isScoping = false;
	/// <summary>
	/// Adds up attack damage and ends the mission as failed once the total passes 5. For example,
	/// attacks of 2 end it on the third hit. The coroutine runs on MenuDirector.
	/// </summary>
	public void ZombieAttack (Zombie zombie)
	{
		UIDamageManager.OnDamage (Vector3.zero);
		zombieDamage += zombie.GetDieDamage();
		if (zombieDamage > 5f)
		{
			MenuDirector.instance.StartCoroutine (ZombieManager.instance.DoEndMission (false));
		}
	}
}
