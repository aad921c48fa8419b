// Stand-in for Unity's UnityEngine.AudioClip and AudioSource (no engine here): they hold their state; nothing sounds.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		bool mPlaying;
		float mStart;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		/// <summary>From Play() until Stop() or, without loop, until the clip's length has passed.</summary>
		public bool isPlaying => mPlaying && clip != null && (loop || Time.time <= mStart + clip.length);

		public void Play() { mPlaying = true; mStart = Time.time; }
		public void Stop() => mPlaying = false;
		/// <summary>A one-shot sound plays beside the clip and changes no state.</summary>
		public void PlayOneShot(AudioClip c) { }
	}
}
