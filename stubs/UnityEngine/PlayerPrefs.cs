// Stand-in for Unity's UnityEngine.PlayerPrefs (no engine here): a JSON text file, env RG_PREFS or PlayerPrefs.txt in the working directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> mData;
		static string mPath;

		/// <summary>The values (int or string), read again when the file path changes.</summary>
		static Dictionary<string, object> Data
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("RG_PREFS");
				string path = Path.GetFullPath(string.IsNullOrEmpty(env) ? "PlayerPrefs.txt" : env);
				if (mData == null || path != mPath)
				{
					mPath = path;
					mData = new Dictionary<string, object>();
					if (File.Exists(path))
						foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
							mData[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? kv.Value.GetInt32() : kv.Value.GetString();
				}
				return mData;
			}
		}

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) { Data[key] = value; Save(); }
		public static void SetString(string key, string value) { Data[key] = value; Save(); }
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) { Data.Remove(key); Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
		public static void Save() { var d = Data; File.WriteAllText(mPath, JsonSerializer.Serialize(d)); }
	}
}
