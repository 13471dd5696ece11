// Stand-in for UnityEngine.Application, AsyncOperation, Screen, SystemInfo and StaticBatchingUtility: the game runs as its Android build.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum RuntimePlatform { Android }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	// Done once a frame has passed after it was made.
	public class AsyncOperation : CustomYieldInstruction {
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public override bool keepWaiting { get { return !isDone; } }

		internal AsyncOperation() {
			EngineLoop.onFrame += Finish;
		}

		void Finish() {
			EngineLoop.onFrame -= Finish;
			isDone = true;
		}
	}

	public static class Application {
		// The build's scene list, set by the host; downloaded bundles add to it.
		public static List<string> levelNames = new List<string>();
		// Builds the named level's objects; set by the host.
		public static Action<string> levelBuilder;

		public static int targetFrameRate = -1;
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int levelCount { get { return levelNames.Count; } }

		public static bool CanStreamedLevelBeLoaded(string levelName) {
			return levelNames.Contains(levelName);
		}

		// Clears the level's objects (those not kept by DontDestroyOnLoad) and builds the new one.
		public static AsyncOperation LoadLevelAsync(string levelName) {
			if (!levelNames.Contains(levelName)) {
				Debug.LogError("Level '" + levelName + "' is not in the build's level list");
				return null;
			}
			EngineLoop.DestroyLevelObjects();
			if (levelBuilder != null) levelBuilder(levelName);
			return new AsyncOperation();
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public static class SystemInfo {
		// Derived from the machine name, so it stays the same across runs.
		public static string deviceUniqueIdentifier {
			get {
				byte[] hash = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public static class StaticBatchingUtility {
		// Batching only speeds up drawing; nothing is drawn here.
		public static void Combine(GameObject staticBatchRoot) {
		}
	}
}
