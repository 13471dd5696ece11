/*
 * Holds scene-wide helpers behind one static instance. Awake registers the first Director, caps
 * the frame rate at 60, and turns off shadows on the light tagged "Light" and on the assigned
 * directional light, keeping the tagged one as the sun. GetGameCamera reads the BulletCamera and
 * MenuDirector singletons, so both must exist before it runs. The static helpers parse and format
 * dates and render durations for display.
 */
using UnityEngine;
using System;

public class Director : MonoBehaviour {

	public GameObject container;
	public Shader textureFogShader;
	public LayerMask groundLayerMask;
	public Light directionalLight;
	public InGameControls inGameControls;
	public GameObject darkener;
	public GameObject bulletCamDarkener;
	public ZombiePreview zombiePreview;
	
	public static Director instance;
	public Camera playerCamera;
	
	private Light sun;
	/// <summary>
	/// Only the first instance assigns itself; later ones skip all setup but are not destroyed. The
	/// setup needs an object tagged "Light" that carries a light component.
	/// </summary>
	void Awake () {
		if (instance == null) {
			instance = this;
			Application.targetFrameRate = 60;
			
			var altSun = GameObject.FindGameObjectWithTag("Light");
			altSun.light.shadows = LightShadows.None;
			directionalLight.shadows = LightShadows.None;
			this.sun = altSun.light;
		}
	}
	
	public Camera GetGameCamera() {
		if (BulletCamera.instance != null && BulletCamera.instance.bulletCamera != null && BulletCamera.instance.bulletCamera.gameObject.activeInHierarchy)  {
			return BulletCamera.instance.bulletCamera;
		} else {
			if (MenuDirector.instance.IsGameActive()) {
				return playerCamera;
			} else {
				return Camera.main;
			}
		}
	}
	
	/// <summary>
	/// Returns 0 at 10 units or closer and 1 at 70 or beyond, linear in between, so 40 gives 0.5.
	/// </summary>
	public float GetFogDensity(float distanceToCamera) {
		return Mathf.InverseLerp(10, 70, distanceToCamera);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// A missing date falls back to the offset-adjusted GetCurrentTime. An unparsable string
	/// instead falls back to raw DateTime.UtcNow, without the offset.
	/// </summary>
	public static DateTime StringToDate(string dateStr) {
		if (dateStr == "?" || dateStr == null) {
			Debug.LogWarning("Got a missing date string! It's ? or null where it should be a full date!");
			return GetCurrentTime();
		}
		DateTime dateResult;
		bool parsed = DateTime.TryParse(dateStr, out dateResult);
		
		if (parsed) {
			return dateResult.ToUniversalTime();
		} else {
			Debug.LogWarning("Returning local time. Warning!!! bad string: " + dateStr);
			return DateTime.UtcNow;
		}
	}
	
	public static string DateToString(DateTime date) {
		return date.ToString("u");
	}
	
	/// <summary>
	/// The checks run days, then hours, minutes and seconds. For example, 36 hours is not over 2
	/// days, so it prints "36.0 hours".
	/// </summary>
	public static string GetNiceTimespan (TimeSpan ts) {
		if (ts.TotalDays > 2) {
			return string.Format("{0:0.0} days", ts.TotalDays);
		} else if (ts.TotalMinutes > 60) {
			return string.Format("{0:0.0} hours", ts.TotalHours);
		} else if (ts.TotalMinutes > 1) {
			return string.Format("{0:0.0} minutes", ts.TotalMinutes);
		} else {
			return string.Format("{0:0.0} seconds", ts.TotalSeconds);
		}
	}
	
	public static string GetNiceTimespan (float seconds) {
		TimeSpan ts = TimeSpan.FromSeconds(seconds);
		return GetNiceTimespan(ts);
	}
	/// <summary>
	/// Under 10 seconds it shows seconds and hundredths, so 7.25 gives "7.25". Otherwise it shows
	/// minutes:seconds, so 75 gives "1:15".
	/// </summary>
	public static string GetNiceCountdown(float timeLeftSeconds) {
		TimeSpan ts = TimeSpan.FromSeconds(timeLeftSeconds);
		if (timeLeftSeconds < 0) return "0:00";
		if (timeLeftSeconds < 10) {
			return string.Format("{0:0}{1:#.00}", ts.Seconds, ts.Milliseconds / (1000 + 1f));
		} else {
			return string.Format("{0:0}:{1:00}", ts.Minutes, ts.Seconds);
		}
	}
	
	public static DateTime GetCurrentTime() {
		return DateTime.UtcNow - MenuDirector.instance.timeDifference;
	}
	
	public Light GetSun() {
		return sun;
	}
}
public class ExpLevel {
	public int levNum;

	public int points;
	public string levName;
	
	public ExpLevel(int num, int pts, string nm) {
		levNum = num; points = pts; levName = nm;
	}
}
