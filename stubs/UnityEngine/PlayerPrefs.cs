// Stand-in for the Unity engine's saved preferences: kept in one plain text file, a line a key
// (key, type and value split by tabs), so that saved values survive a restart as on a device.
// The file is PLAYERPREFS_FILE, else PlayerPrefs.txt in the user's local application-data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath {
			get {
				string path = Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE");
				if (string.IsNullOrEmpty (path)) {
					path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "UnityEngineStandIn", "PlayerPrefs.txt");
				}
				return path;
			}
		}

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object> ();
					if (File.Exists (FilePath)) {
						foreach (string line in File.ReadAllLines (FilePath)) {
							string[] parts = line.Split ('\t', 3);
							if (parts.Length < 3) {
								continue;
							}
							switch (parts [1]) {
							case "int":
								values [parts [0]] = int.Parse (parts [2], CultureInfo.InvariantCulture);
								break;
							case "float":
								values [parts [0]] = float.Parse (parts [2], CultureInfo.InvariantCulture);
								break;
							default:
								values [parts [0]] = parts [2];
								break;
							}
						}
					}
				}
				return values;
			}
		}

		static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> pair in Values) {
				string type = pair.Value is int ? "int" : (pair.Value is float ? "float" : "string");
				lines.Add (pair.Key + "\t" + type + "\t" + Convert.ToString (pair.Value, CultureInfo.InvariantCulture));
			}
			Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (FilePath)));
			File.WriteAllLines (FilePath, lines);
		}

		static void Set (string key, object value)
		{
			Values [key] = value;
			Save ();
		}

		// As in the engine, a missing key or one saved with another type reads as the default.
		static T Get<T> (string key, T defaultValue)
		{
			object value;
			return Values.TryGetValue (key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return Get (key, defaultValue);
		}

		public static float GetFloat (string key, float defaultValue = 0)
		{
			return Get (key, defaultValue);
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return Get (key, defaultValue);
		}

		public static void SetInt (string key, int value)
		{
			Set (key, value);
		}

		public static void SetFloat (string key, float value)
		{
			Set (key, value);
		}

		public static void SetString (string key, string value)
		{
			Set (key, value);
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
			Save ();
		}
	}
}
