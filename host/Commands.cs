using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The typed commands of the start: input to the scripts' own NGUI handlers, time, and what the
/// screen shows.
/// </summary>
public static class Commands {

	/// <summary>
	/// Runs one command line and returns what it prints; game time moves a frame after each input.
	/// </summary>
	public static string Execute(string line) {
		string[] parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return "";
		string cmd = parts[0].ToLowerInvariant();
		switch (cmd) {
		case "wait":
			EngineLoop.RunSeconds(Number(parts, 1));
			return "";
		case "screen":
			return Screen();
		case "touch":
			UICamera.lastTouchPosition = new Vector2(Number(parts, 1), Number(parts, 2));
			EngineLoop.Step();
			return "";
		}
		if (parts.Length < 2) return "usage: " + cmd + " NAME\n";
		GameObject go = Find(parts[1]);
		if (go == null) return "no active object named " + parts[1] + "\n";
		switch (cmd) {
		case "click":
			UIEventListener.Click(go);
			break;
		case "press":
			UIEventListener.Press(go, true);
			break;
		case "release":
			UIEventListener.Press(go, false);
			break;
		case "doubleclick":
			UIEventListener.DoubleClick(go);
			break;
		case "drag":
			UIEventListener.Drag(go, new Vector2(Number(parts, 2), Number(parts, 3)));
			break;
		default:
			return "unknown command " + cmd + "\n";
		}
		EngineLoop.Step();
		return "";
	}

	static float Number(string[] parts, int i) {
		return parts.Length > i ? float.Parse(parts[i], CultureInfo.InvariantCulture) : 0f;
	}

	/// <summary>
	/// An object's path from its scene root, e.g. "Menus/Lobby/playButton".
	/// </summary>
	public static string PathOf(Transform t) {
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>
	/// NAME with a "/" is a path from a scene root or the end of one, else an object's name; the first
	/// active match in creation order, or null: inactive objects are never returned.
	/// </summary>
	public static GameObject Find(string name) {
		List<GameObject> all = EngineLoop.AllGameObjects().Where(g => g != null).ToList();
		List<GameObject> found = all.Where(g => name.Contains("/") ? PathOf(g.transform) == name || PathOf(g.transform).EndsWith("/" + name) : g.name == name).ToList();
		List<GameObject> active = found.Where(g => g.activeInHierarchy).ToList();
		return active.Count > 0 ? active[0] : null;
	}

	/// <summary>
	/// How far to turn the view to face a point: the change of heading (left/right) and of pitch
	/// (up/down) in degrees, as a drag on lookAroundButton turns it.
	/// </summary>
	static string Direction(Transform view, Vector3 point) {
		float turn = Wrap(Heading(point - view.position) - Heading(view.forward));
		float tilt = Elevation(point - view.position) - Elevation(view.forward);
		return string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1} {2:0.00} {3}", Mathf.Abs(turn), turn < 0f ? "left" : "right", Mathf.Abs(tilt), tilt < 0f ? "down" : "up");
	}

	static float Heading(Vector3 d) {
		return Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
	}

	static float Elevation(Vector3 d) {
		return Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
	}

	static float Wrap(float degrees) {
		return ((degrees % 360f) + 540f) % 360f - 180f;
	}

	/// <summary>
	/// The active labels' texts and the active sliders' and toggles' values, by object; in a mission
	/// also each living zombie's direction from the view (its body and its head) and distance, the
	/// directions of the body parts of the zombie nearest the view's centre, and what the view's
	/// centre points at (with the camera, the gun in hand and night vision when on).
	/// </summary>
	public static string Screen() {
		StringBuilder sb = new StringBuilder();
		foreach (GameObject g in EngineLoop.AllGameObjects().Where(g => g != null && g.activeInHierarchy).OrderBy(g => PathOf(g.transform), StringComparer.Ordinal)) {
			UILabel label = g.GetComponent<UILabel>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) sb.AppendLine(PathOf(g.transform) + ": " + label.text.Replace("\n", " | "));
			UISlider slider = g.GetComponent<UISlider>();
			if (slider != null) sb.AppendLine(PathOf(g.transform) + " = " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
			UIToggle toggle = g.GetComponent<UIToggle>();
			if (toggle != null) sb.AppendLine(PathOf(g.transform) + " = " + (toggle.value ? "on" : "off"));
		}
		if (MenuDirector.instance != null && MenuDirector.instance.IsGameActive() && ZombieManager.instance != null) {
			Transform view = Director.instance.GetGameCamera().transform;
			List<Zombie> living = ZombieManager.instance.GetLivingZombies();
			Zombie nearest = null;
			float nearestAngle = float.MaxValue;
			for (int i = 0; i < living.Count; i++) {
				Zombie z = living[i];
				float distance = (z.headColl.transform.position - view.position).magnitude;
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "zombie {0} {1}: {2}, {3:0.0} m; head {4}", i + 1, z.name, Direction(view, z.transform.position), distance, Direction(view, z.headColl.transform.position)));
				float angle = Vector3.Angle(view.forward, z.headColl.transform.position - view.position);
				if (angle < nearestAngle) {
					nearest = z;
					nearestAngle = angle;
				}
			}
			if (nearest != null) {
				sb.Append("parts of zombie " + (living.IndexOf(nearest) + 1) + ":");
				foreach (Collider part in new[] { nearest.headColl, nearest.torsoColl, nearest.rArmColl, nearest.rForearmColl, nearest.rHandColl, nearest.lArmColl, nearest.lForearmColl, nearest.lHandColl, nearest.rLegColl, nearest.rShinColl, nearest.rFootColl, nearest.lLegColl, nearest.lShinColl, nearest.lFootColl }) {
					if (part != null && NGUITools.FindInParents<Zombie>(part.gameObject) == nearest) {
						sb.Append(" " + part.name + " " + Direction(view, part.transform.position) + ";");
					}
				}
				sb.AppendLine();
			}
			// Which camera the view is from, the gun in hand and the night vision overlay when on.
			Gun gun = InGameWeaponManager.instance.GetCurrentWeapon();
			string through = view.name + (gun != null ? ", " + gun.weaponName + " in hand" : "") + (Director.instance.inGameControls.nightVision.gameObject.activeInHierarchy ? ", night vision" : "");
			RaycastHit hit;
			if (Physics.Raycast(new Ray(view.position, view.forward), out hit, 1000f)) {
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "view centre ({0}): {1} at {2:0.0} m", through, PathOf(hit.collider.transform), hit.distance));
			} else {
				sb.AppendLine("view centre (" + through + "): nothing");
			}
		}
		return sb.ToString();
	}
}
