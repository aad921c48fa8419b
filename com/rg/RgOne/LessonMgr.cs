namespace com.rg.RgOne
{
    /// <summary>
    /// The running tutorial lesson; a guide step may pause it while the game plays on.
    /// </summary>
    public class Lesson
    {
        public bool mPause;

        public void SetPause(bool b)
        {
            mPause = b;
        }
    }

    /// <summary>
    /// Tutorial state, read from the server's guide list Dt.inst.mguide ("a,b,c,d,e").
    /// </summary>
    public class LessonMgr
    {
        private static LessonMgr mInstance;
        public static LessonMgr inst { get { if (mInstance == null) mInstance = new LessonMgr(); return mInstance; } }

        public Lesson mCurLesson = new Lesson();

        /// <summary>Whether the guide is at step b of its field a, so that lesson goes on here.</summary>
        public bool LessonContinue(int a, int b)
        {
            return Dt.inst.mguide.Split(',')[a] == b.ToString();
        }
    }
}
