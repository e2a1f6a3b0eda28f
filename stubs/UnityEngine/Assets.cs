// Stand-in for the Unity engine: saved preferences in a text file, assets read from Resources/*.json beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Kept in the file named by the environment variable PLAYERPREFS, else PlayerPrefs.txt in the working folder;
	/// one line a key: its kind (i, f or s), the key and the value, tab-separated, with tabs, new lines and backslashes escaped.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string path;

		internal static void Open(string file) { path = file; values = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				path = path ?? Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
				if (!File.Exists(path)) return values;
				foreach (string line in File.ReadAllLines(path))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Unescape(p[1]), v = Unescape(p[2]);
					values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
				}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T t ? t : defaultValue; }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add(kind + "\t" + Escape(kv.Key) + "\t" + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(path, lines);
		}
	}

	public static class Resources
	{
		/// <summary>Reads Resources/NAME.json beside the program into a new asset: its public fields and the serializable
		/// classes in them; a string given for a texture, mesh or other engine object makes a blank placeholder of that name.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
			{
				T asset = (T)Read(json.RootElement, typeof(T));
				asset.name = path;
				Host.Call(asset, "OnEnable", null);
				return asset;
			}
		}

		static object Read(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return e.GetString();
			if (t == typeof(int)) return e.GetInt32();
			if (t == typeof(float)) return e.GetSingle();
			if (t == typeof(bool)) return e.GetBoolean();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
			if (typeof(Object).IsAssignableFrom(t) && e.ValueKind == JsonValueKind.String) return Activator.CreateInstance(t, e.GetString());
			if (t.IsArray || t.IsGenericType)
			{
				Type item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
				foreach (JsonElement x in e.EnumerateArray()) list.Add(Read(x, item));
				if (!t.IsArray) return list;
				Array array = Array.CreateInstance(item, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			object made = Activator.CreateInstance(t, true);
			foreach (JsonProperty p in e.EnumerateObject())
			{
				FieldInfo f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (f != null) f.SetValue(made, Read(p.Value, f.FieldType));
			}
			return made;
		}
	}

	/// <summary>The social platform. There is no sign-in here: nobody is signed in and nothing is posted.</summary>
	public static class Social
	{
		public static SocialPlatforms.ILocalUser localUser = new SocialPlatforms.LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social: score " + score + " for " + board + " not reported, nobody is signed in");
			callback(false);
		}

		public static void ShowLeaderboardUI() { Debug.Log("Social: no leaderboard can be shown, nobody is signed in"); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { void Authenticate(Action<bool> callback); }

	class LocalUser : ILocalUser
	{
		public void Authenticate(Action<bool> callback) { callback(false); }
	}
}
