using System;

namespace com.rg.RgOne
{
    /// <summary>
    /// The time of day and the ambient sound of the academy (day or night), off while a window
    /// plays its own music.
    /// </summary>
    public class WeatherEffect
    {
        private static WeatherEffect mInstance;
        public static WeatherEffect inst { get { if (mInstance == null) mInstance = new WeatherEffect(); return mInstance; } }

        private ITask mSoundTask;

        public int nowHour { get { return DateTime.Now.Hour; } }

        public void StartSoundTask()
        {
            StopSoundTask();
            string path = nowHour >= 6 && nowHour < 18 ? "internalSound/bgm_day" : "internalSound/bgm_night";
            mSoundTask = TaskManager.inst.RunSimpleTask(Sound.instance.PlaySoundByFadeOut(3f, path));
        }

        public void StopSoundTask()
        {
            TaskManager.inst.StopTask(mSoundTask);
        }
    }
}
