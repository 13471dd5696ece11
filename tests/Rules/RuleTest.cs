using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Rules;

// Each rule test starts on a clean engine, a fixed random seed, an empty PlayerPrefs file and the
// invariant culture (the game's number formats follow the current culture), and gives them back.
public abstract class RuleTest : IDisposable {
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N") + ".txt");

	readonly CultureInfo culture = CultureInfo.CurrentCulture;
	readonly string prefsPath = PlayerPrefs.filePath;
	readonly bool quiet = Debug.quiet;

	protected RuleTest() {
		EngineLoop.Reset();
		Debug.quiet = true;
		UnityEngine.Random.seed = 1;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.filePath = prefsFile;
	}

	public void Dispose() {
		EngineLoop.Reset();
		File.Delete(prefsFile);
		PlayerPrefs.filePath = prefsPath;
		CultureInfo.CurrentCulture = culture;
		Debug.quiet = quiet;
	}

	// A gun as the scene holds it: a prefab (no Awake), so only the fields set here count.
	protected static T MakeGun<T>(string id, WeaponType type, GunAttributes attrs, params int[] zones) where T : Gun {
		T gun = EngineLoop.CreatePrefab(id).AddComponent<T>();
		gun.weaponID = id;
		gun.weaponType = type;
		gun.baseAttributes = attrs;
		gun.validZones = zones;
		return gun;
	}

	// Every stat of a equals e's, to float precision.
	protected static void SameStats(GunAttributes e, GunAttributes a) {
		float[] ev = { e.power, e.stability, e.maxZoom, e.reloadTime, e.fireTime, e.capacity, e.nightVisionTime, e.loudness, e.recoil };
		float[] av = { a.power, a.stability, a.maxZoom, a.reloadTime, a.fireTime, a.capacity, a.nightVisionTime, a.loudness, a.recoil };
		for (int i = 0; i < ev.Length; i++) Xunit.Assert.True(Math.Abs(ev[i] - av[i]) < 1e-3f * Math.Max(1f, Math.Abs(ev[i])), "stat " + i + ": expected " + ev[i] + ", got " + av[i]);
	}

	// A scene object whose Awake runs now.
	protected static T Make<T>() where T : Component {
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}
