// Stand-in for Unity's UnityEngine.Random (no engine here); env RG_SEED makes the draws repeatable.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random mRnd = Make();

		static System.Random Make() =>
			int.TryParse(System.Environment.GetEnvironmentVariable("RG_SEED"), out int seed) ? new System.Random(seed) : new System.Random();

		internal static void Reseed() => mRnd = Make();

		/// <summary>min inclusive, max exclusive.</summary>
		public static int Range(int min, int max) => max > min ? mRnd.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * (float)mRnd.NextDouble();
	}
}
