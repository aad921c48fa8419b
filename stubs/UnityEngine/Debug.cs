// Stand-in for Unity's UnityEngine.Debug (no engine here): writes to stderr; env RG_QUIET=1 silences Log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			if (Environment.GetEnvironmentVariable("RG_QUIET") != "1") Console.Error.WriteLine(message);
		}

		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}
}
