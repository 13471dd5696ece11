// Stand-in for UnityEngine.PlayerPrefs: kept in a text file, one "key=type:value" a line (i int, f float, s string).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		public static string filePath = "playerprefs.txt";

		static Dictionary<string, object> prefs;
		static string loadedPath;

		// Read on first use, and again when filePath has changed.
		static Dictionary<string, object> Prefs {
			get {
				// Changing filePath discards values not yet saved, because the table is rebuilt
				// from the new file; Unity has no such path.
				if (prefs != null && loadedPath == filePath) return prefs;
				prefs = new Dictionary<string, object>();
				loadedPath = filePath;
				if (File.Exists(filePath)) {
					foreach (string line in File.ReadAllLines(filePath)) {
						int eq = line.IndexOf('=');
						if (eq < 0 || line.Length < eq + 3 || line[eq + 2] != ':') continue;
						string key = Unescape(line.Substring(0, eq)), val = Unescape(line.Substring(eq + 3));
						switch (line[eq + 1]) {
							case 'i': prefs[key] = int.Parse(val, CultureInfo.InvariantCulture); break;
							case 'f': prefs[key] = float.Parse(val, CultureInfo.InvariantCulture); break;
							case 's': prefs[key] = val; break;
						}
					}
				}
				return prefs;
			}
		}

		public static int GetInt(string key) {
			object v;
			return Prefs.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static float GetFloat(string key) {
			object v;
			return Prefs.TryGetValue(key, out v) && v is float ? (float)v : 0f;
		}

		public static string GetString(string key) {
			object v;
			return Prefs.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		// Kept in memory until Save, as the engine does; the host saves when the game quits.
		static void Set(string key, object value) {
			Prefs[key] = value;
		}

		public static void Save() {
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Prefs) {
				string type = kv.Value is int ? "i" : (kv.Value is float ? "f" : "s");
				string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(kv.Key)).Append('=').Append(type).Append(':').Append(Escape(val)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(filePath, sb.ToString());
		}

		// Backslash, newline, carriage return and '=' are written as \\, \n, \r and \e.
		static string Escape(string s) {
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
		}

		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
			}
			return sb.ToString();
		}
	}
}
