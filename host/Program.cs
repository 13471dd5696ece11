using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Loads the menu scene, runs the frame loop and reads typed
/// commands from standard input until "quit" or the end of input.
/// </summary>
public static class Program {

	public static void Main(string[] args) {
		Debug.quiet = Environment.GetEnvironmentVariable("GAME_LOG") == null;
		GameScene.PointAtServer(Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8085");
		GameScene.Load();
		EngineLoop.RunSeconds(1f);
		Console.WriteLine("Commands: click|press|release|doubleclick NAME, drag NAME DX DY, touch X Y, wait SECONDS, screen, quit");
		Console.Write(Commands.Screen());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			Console.Write(Commands.Execute(line));
		}
		PlayerPrefs.Save();
	}
}
