// Stand-in for the Unity engine's Application: dataPath is the project's Assets folder.
using System;
using System.IO;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback s_log;
		static string m_dataPath;

		public static string dataPath {
			get {
				if (m_dataPath == null)
					foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
						for (DirectoryInfo d = new DirectoryInfo(start); d != null && m_dataPath == null; d = d.Parent)
							if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources")))
								m_dataPath = Path.Combine(d.FullName, "Assets");
				return m_dataPath;
			}
		}
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static void Quit() { Player.quit = true; }
		/// <summary>
		/// Only logs the URL; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void RegisterLogCallback(LogCallback cb) { s_log = cb; }
	}

	public static class Debug
	{
		// Where the log goes; the host sends it to standard error so that standard output keeps what `show` prints.
		public static TextWriter output = Console.Error;

		static void log(object m, LogType t) {
			string s = m == null ? "Null" : m.ToString();
			lock (output) output.WriteLine(s);
			// The callback always gets an empty stack trace, where Unity passes one.
			if (Application.s_log != null) Application.s_log(s, "", t);
		}
		public static void Log(object m) { log(m, LogType.Log); }
		public static void LogWarning(object m) { log(m, LogType.Warning); }
		public static void LogError(object m) { log(m, LogType.Error); }
	}

	// PlayerPrefs kept in a file: $PLAYERPREFS, or PlayerPrefs.txt in the Assets folder.
	public static class PlayerPrefs
	{
		static System.Collections.Generic.Dictionary<string, string> s_prefs;
		static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

		static System.Collections.Generic.Dictionary<string, string> prefs {
			get {
				if (s_prefs == null) {
					s_prefs = new System.Collections.Generic.Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string l in File.ReadAllLines(path)) {
							int i = l.IndexOf('\t');
							if (i > 0) s_prefs[l.Substring(0, i)] = l.Substring(i + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
						}
				}
				return s_prefs;
			}
		}
		static void set(string k, string v) {
			prefs[k] = v;
			// Every set writes the whole file at once; Unity writes PlayerPrefs to disk only on
			// Save or on quit.
			Save();
		}
		public static void Save() {
			System.Collections.Generic.List<string> l = new System.Collections.Generic.List<string>();
			foreach (var kv in prefs) l.Add(kv.Key + "\t" + kv.Value.Replace("\\", "\\\\").Replace("\n", "\\n"));
			File.WriteAllLines(path, l);
		}
		public static bool HasKey(string k) { return prefs.ContainsKey(k); }
		public static string GetString(string k, string d = "") { return prefs.TryGetValue(k, out string v) ? v : d; }
		public static int GetInt(string k, int d = 0) { return prefs.TryGetValue(k, out string v) && int.TryParse(v, out int i) ? i : d; }
		public static float GetFloat(string k, float d = 0f) {
			return prefs.TryGetValue(k, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : d;
		}
		public static void SetString(string k, string v) { set(k, v); }
		public static void SetInt(string k, int v) { set(k, v.ToString()); }
		public static void SetFloat(string k, float v) { set(k, v.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
	}
}
