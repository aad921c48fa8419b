// Stand-in for Unity's UnityEngine.Resources and the asset types Texture, TextAsset, FontStyle (no engine here):
// text assets are read from the Resources folder; art and clips come back as blank objects.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Texture : Object { }

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
	}

	public static class Resources
	{
		/// <summary>A TextAsset from path.bytes / path.txt (null if none); any other type: a blank object named after the path.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string root = Root();
				foreach (var ext in new[] { ".bytes", ".txt" })
					if (root != null && File.Exists(Path.Combine(root, path + ext)))
						return (T)(Object)new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(Path.Combine(root, path + ext)) };
				return null;
			}
			T o = (T)Activator.CreateInstance(typeof(T), true);
			o.name = Path.GetFileName(path);
			return o;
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
