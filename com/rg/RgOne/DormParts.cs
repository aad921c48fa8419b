namespace com.rg.RgOne
{
    /// <summary>
    /// The room's gift panel; UWinDormitory.TalkUpdate counts its voice cooldown down.
    /// </summary>
    public class DormGift
    {
        public float mPeiYinTime;
    }

    /// <summary>
    /// The room's alchemy panel (the wink tasks of its girl).
    /// </summary>
    public class DormAlchemy
    {
        public ITask[] mEyeTask;
    }

    /// <summary>
    /// The room's clothes panel; UWinDormitory counts its two cooldowns down and keeps the girl's clicks
    /// from talking while they run.
    /// </summary>
    public class DormClothes
    {
        public float mAdvanceTime;
        public float mChangeClothTime;
        public ITask[] mEyeTask;
    }

    public class DormTalk
    {
    }

    /// <summary>
    /// The room's interaction mode; UWinDormitory.TalkUpdate ticks it every frame while it is open.
    /// </summary>
    public class DormInteraction
    {
        public void Tick()
        {
        }
    }
}
