using System;
using System.Collections.Generic;

namespace com.rg.RgOne
{
    /// <summary>
    /// A subscription to one event name; the handler is set after Subscribe.
    /// </summary>
    public interface ISubscriber
    {
        Action<EventArgs> Handler { set; }
        void Unsubscribe();
    }

    /// <summary>
    /// Named events of the battle ("Battle:OnDamage", "Battle:OnBuffEnd", "Battle:End" ...).
    /// </summary>
    public class EventManager
    {
        private static Dictionary<string, List<Subscriber>> mSubs = new Dictionary<string, List<Subscriber>>();

        private class Subscriber : ISubscriber
        {
            public string mEvt;
            public Action<EventArgs> Handler { get; set; }

            public void Unsubscribe()
            {
                mSubs[mEvt].Remove(this);
            }
        }

        public static ISubscriber Subscribe(string evt)
        {
            if (!mSubs.ContainsKey(evt))
                mSubs[evt] = new List<Subscriber>();
            Subscriber s = new Subscriber();
            s.mEvt = evt;
            mSubs[evt].Add(s);
            return s;
        }

        /// <summary>Calls the handlers of evt (a copy of the list, so a handler may unsubscribe).</summary>
        public static void Notify(string evt, EventArgs args)
        {
            if (!mSubs.ContainsKey(evt))
                return;
            foreach (Subscriber s in mSubs[evt].ToArray())
            {
                if (s.Handler != null)
                    s.Handler(args);
            }
        }
    }

    public class BattleOnDamageEvent : EventArgs
    {
        public Fighter mAttacker;
        public Fighter mTarget;
        public SkillType mSkillType;
        public int mDamage;
    }

    public class BattleOnBuffEnd : EventArgs
    {
        public Buff mBuff;
    }

    public class BattleEndEvent : EventArgs
    {
        public bool mResult;
    }
}
