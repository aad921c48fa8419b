using System.Collections;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// Music, sound effects and voices, played on the AudioSources of the object "Sound".
    /// </summary>
    public class Sound
    {
        private static Sound mInstance;
        public static Sound instance { get { if (mInstance == null) mInstance = new Sound(); return mInstance; } }

        private AudioSource mMusic;
        private AudioSource mEffect;
        private AudioSource mVoice;

        public Sound()
        {
            GameObject go = new GameObject("Sound");
            mMusic = go.AddComponent<AudioSource>();
            mEffect = go.AddComponent<AudioSource>();
            mVoice = go.AddComponent<AudioSource>();
        }

        public void PlaySoundOneShotSpecial(string path)
        {
            mEffect.PlayOneShot(Resources.Load<AudioClip>(path));
        }

        /// <summary>
        /// A voice line; it replaces the one playing.
        /// </summary>
        public void PlaySoundPeiYin(string path)
        {
            mVoice.Stop();
            mVoice.clip = Resources.Load<AudioClip>(path);
            mVoice.Play();
        }

        /// <summary>
        /// Fades the music out over t seconds, then loops the music at path (a task).
        /// </summary>
        public IEnumerator PlaySoundByFadeOut(float t, string path)
        {
            float volume = mMusic.volume;
            for (float e = 0; mMusic.isPlaying && e < t; e += Time.deltaTime)
            {
                mMusic.volume = volume * (1 - e / t);
                yield return null;
            }
            mMusic.Stop();
            mMusic.volume = volume;
            mMusic.clip = Resources.Load<AudioClip>(path);
            mMusic.loop = true;
            mMusic.Play();
        }
    }
}
