// Stand-in for the Unity engine (UnityEngine.dll): the clock, the device, the log, the application
// and saved preferences. The host sets the device's tilt and screen width.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>Seconds since the scene began, at the end of the frame now running.</summary>
		public static float time { get; internal set; }
	}

	public static class Input
	{
		public static Vector3 acceleration { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

		/// <summary>Setting it starts a new launch: PlayerPrefs are read again from the folder's file.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; PlayerPrefs.values = null; }
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	/// <summary>Kept in memory, loaded from a file under persistentDataPath on first use and written there by Save.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (var saved in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
						{
							string text = saved.Value[1];
							values[saved.Key] = saved.Value[0] == "int" ? int.Parse(text, CultureInfo.InvariantCulture)
								: saved.Value[0] == "float" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return Values.TryGetValue(key, out object v) && v is float f ? f : 0; }
		public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			Dictionary<string, string[]> saved = new Dictionary<string, string[]>();
			foreach (var pair in Values)
			{
				string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				saved[pair.Key] = new[] { kind, Convert.ToString(pair.Value, CultureInfo.InvariantCulture) };
			}
			File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
		}
	}
}
