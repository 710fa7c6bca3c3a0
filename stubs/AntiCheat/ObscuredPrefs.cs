// Replacement for the Anti-Cheat Toolkit's ObscuredPrefs: values are kept in memory and Save writes
// them as plain key=value lines to one file beside the program. Nothing is encoded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes {
	public static class ObscuredPrefs {
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "prefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();

		public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		public static void Save() => File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value));

		public static void DeleteAll() {
			values = new Dictionary<string, string>();
			File.Delete(path);
		}
	}
}
