// Stand-in for Unity's UnityEngine.Time (no engine here): Engine.Frame sets it.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Seconds of the current frame.</summary>
		public static float deltaTime { get; internal set; }
		/// <summary>Seconds since the start (or since Engine.Reset).</summary>
		public static float time { get; internal set; }
	}
}
