// Stand-in for Unity's UnityEngine.Resources and the asset types Texture, Texture2D, TextAsset, FontStyle (no engine here):
// text assets are read from the Resources folder; art, prefabs and clips without a file come back as blank objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> mBlanks = new Dictionary<string, Object>();

		/// <summary>A TextAsset if the file exists, else a blank prefab (a GameObject outside the tree).</summary>
		public static Object Load(string path) => Load<Object>(path);

		/// <summary>A TextAsset from path.bytes / path.txt (null if none); any other type: the same blank object per path.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
			{
				string root = Root();
				foreach (var ext in new[] { ".bytes", ".txt" })
					if (root != null && File.Exists(Path.Combine(root, path + ext)))
						return (T)(Object)new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(Path.Combine(root, path + ext)) };
				if (typeof(T) == typeof(TextAsset)) return null;
			}
			string key = typeof(T).FullName + ":" + path;
			if (!mBlanks.TryGetValue(key, out var o))
			{
				string n = Path.GetFileName(path);
				o = typeof(T) == typeof(Object) || typeof(T) == typeof(GameObject) ? new GameObject(n, false) : (Object)Activator.CreateInstance(typeof(T), true);
				o.name = n;
				mBlanks[key] = o;
			}
			return (T)o;
		}

		/// <summary>Env RG_RESOURCES, else the first "Resources" folder from the working (or program) directory upward.</summary>
		static string Root()
		{
			string env = Environment.GetEnvironmentVariable("RG_RESOURCES");
			if (!string.IsNullOrEmpty(env)) return env;
			foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
			return null;
		}
	}
}
