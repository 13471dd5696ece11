// Stand-in for UnityEngine.Debug: log lines on standard error. Debug.quiet (not a Unity API) silences
// Log and LogWarning for tests and the host; errors always show.
using System;

namespace UnityEngine {
	public static class Debug {
		public static bool quiet;

		public static void Log(object message) {
			if (!quiet) Console.Error.WriteLine(message);
		}
		public static void LogWarning(object message) {
			if (!quiet) Console.Error.WriteLine("Warning: " + message);
		}
		public static void LogError(object message) {
			Console.Error.WriteLine("Error: " + message);
		}
	}
}
