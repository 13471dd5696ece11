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
	/// NAME is a path from a scene root or a unique name; active objects win over inactive ones.
	/// </summary>
	public static GameObject Find(string name) {
		List<GameObject> all = EngineLoop.AllGameObjects().Where(g => g != null).ToList();
		List<GameObject> found = all.Where(g => name.Contains("/") ? PathOf(g.transform) == name || PathOf(g.transform).EndsWith("/" + name) : g.name == name).ToList();
		List<GameObject> active = found.Where(g => g.activeInHierarchy).ToList();
		return active.Count > 0 ? active[0] : null;
	}

	/// <summary>
	/// The active labels' texts and the active sliders' and toggles' values, by object; in a mission
	/// also each living zombie's direction from the view and what the view's centre points at.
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
			Camera cam = Director.instance.GetGameCamera();
			Transform view = cam.transform;
			foreach (Zombie z in ZombieManager.instance.GetLivingZombies()) {
				Vector3 local = view.InverseTransformPoint(z.transform.position);
				float yaw = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "zombie {0}: {1:0} degrees {2}, {3:0.0} m", z.name, Mathf.Abs(yaw), yaw < 0 ? "left" : "right", local.magnitude));
			}
			RaycastHit hit;
			if (Physics.Raycast(new Ray(view.position, view.forward), out hit, 1000f)) {
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "view centre: {0} at {1:0.0} m", PathOf(hit.collider.transform), hit.distance));
			} else {
				sb.AppendLine("view centre: nothing");
			}
		}
		return sb.ToString();
	}
}
