using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game as the start runs it: the scene the host loads, its frame loop and its typed commands,
/// with saved state in a file of the test's own.
/// </summary>
public static class Play {

	public static string prefsFile;
	static string server;

	/// <summary>
	/// Starts the game afresh, as a first run on a new device; its server endpoints go to the given
	/// server (by default to a port where nothing answers).
	/// </summary>
	public static void NewGame(string serverUrl = "http://127.0.0.1:9") {
		server = serverUrl;
		prefsFile = Path.Combine(Path.GetTempPath(), "zs-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		Caching.cachePath = Path.Combine(Path.GetTempPath(), "zs-cache-" + Guid.NewGuid().ToString("N"));
		Restart();
	}

	/// <summary>
	/// Quits and starts the game again on the same saved state.
	/// </summary>
	public static void Restart() {
		Debug.quiet = true;
		PlayerPrefs.filePath = prefsFile;
		UnityEngine.Random.seed = 7;
		GameScene.PointAtServer(server);
		GameScene.Load();
		EngineLoop.RunSeconds(1f);
	}

	/// <summary>
	/// Runs typed commands, one a line, and returns what the last "screen" printed.
	/// </summary>
	public static string Do(params string[] lines) {
		string shown = "";
		foreach (string line in lines) {
			string output = Commands.Execute(line);
			if (line.Trim() == "screen") {
				shown = output;
			} else if (output.Length > 0) {
				throw new InvalidOperationException(line + ": " + output);
			}
		}
		return shown;
	}

	/// <summary>
	/// The text a label shows, or a slider's or toggle's value, read off the screen.
	/// </summary>
	public static string Shown(string path) {
		string line = Commands.Screen().Split('\n').FirstOrDefault(l => l.StartsWith(path + ": ") || l.StartsWith(path + " = ") || l.Contains("/" + path + ": ") || l.Contains("/" + path + " = "));
		if (line == null) {
			return null;
		}
		string separator = line.Contains(": ") ? ": " : " = ";
		return line.Substring(line.IndexOf(separator) + separator.Length).TrimEnd('\r');
	}
}
