// Stand-in for Unity's UnityEngine.PlayerPrefs (no engine here): a JSON text file, env RG_PREFS or PlayerPrefs.txt in the working directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, int> mData;
		static string mPath;

		/// <summary>The values, read again when the file path changes.</summary>
		static Dictionary<string, int> Data
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("RG_PREFS");
				string path = Path.GetFullPath(string.IsNullOrEmpty(env) ? "PlayerPrefs.txt" : env);
				if (mData == null || path != mPath)
				{
					mPath = path;
					mData = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path)) : new Dictionary<string, int>();
				}
				return mData;
			}
		}

		public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Data[key] = value; Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
		public static void Save() { var d = Data; File.WriteAllText(mPath, JsonSerializer.Serialize(d)); }
	}
}
