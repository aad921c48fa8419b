using System.Collections;
using obdelin;
using UnityEngine;

namespace com.rg.RgOne
{
    public class UtilUI
    {
        /// <summary>
        /// A dark full-screen layer under the rest of the container (depth -1: the container's depth).
        /// </summary>
        public static RgSprite CreateCoverLayer(RgContainer parent, int alpha255, float alpha, int depth = -1)
        {
            RgSprite cover = RgCreator.CreateSprite(parent, "internalNGUI/Atlas/Base/Base", "bg_white", 0, 0, depth < 0 ? parent.Depth : depth);
            cover.SetStyle(UIBasicSprite.Type.Sliced);
            cover.SetWH(1280, 720);
            cover.SetColor(new Color(0, 0, 0, alpha));
            return cover;
        }

        /// <summary>
        /// A clipping panel at pos with the clip rect; returns the content container inside it, whose
        /// parent is the panel's container (the one that takes the scroll view).
        /// </summary>
        public static RgContainer CreateMask(RgContainer parent, Vector3 pos, Vector4 rect, int depth, UIDrawCall.Clipping clipping = UIDrawCall.Clipping.SoftClip)
        {
            RgContainer clip = RgCreator.CreateContainer(parent, "mask", pos.x, pos.y, depth);
            UIPanel panel = clip.SetPanel();
            panel.depth = depth;
            panel.clipping = clipping;
            panel.baseClipRegion = rect;
            return RgCreator.CreateContainer(clip, "maskCont", 0, 0, depth);
        }

        /// <summary>
        /// An actor's body with its first expression.
        /// </summary>
        public static RgSprite CreateStaticActor(Transform parent, float x, float y, int depth, object o, int actorId, int type)
        {
            RgSprite npc = TalkMgr.inst.CreateActor(parent, x, y, depth, actorId, out _);
            CONFIG_ACTER actor = TalkMgr.inst.GetTalkActorData(actorId);
            CONFIG_BROW brow = TalkMgr.inst.FirstBrow(actor);
            TalkMgr.inst.GetFace(npc, TalkMgr.TalkPath(actor.route), brow.eye, brow.flipe, brow.positione);
            return npc;
        }

        /// <summary>
        /// An actor's body with its first expression's mouth and blinking eyes.
        /// </summary>
        public static RgSprite CreateStaticActor(Transform parent, float x, float y, int depth, object o, ref ITask[] winkTasks, int actorId, int type)
        {
            RgSprite npc = TalkMgr.inst.CreateActor(parent, x, y, depth, actorId, out _);
            CONFIG_ACTER actor = TalkMgr.inst.GetTalkActorData(actorId);
            winkTasks = TalkMgr.inst.StartWink(npc, actor.open, actor.close, actorId, 0, false);
            return npc;
        }

        /// <summary>
        /// Counts seconds down into the label (mode 2: mm:ss; fmt, if given, wraps the time as {0}),
        /// then calls onEnd.
        /// </summary>
        public static ITask NewCountDown(RgLabel label, int seconds, MDele.MCallback onEnd, object o, string fmt, int mode)
        {
            return TaskManager.inst.RunSimpleTask(CountDown(label, seconds, onEnd, fmt, mode));
        }

        private static IEnumerator CountDown(RgLabel label, int seconds, MDele.MCallback onEnd, string fmt, int mode)
        {
            for (int s = seconds; s >= 0; s--)
            {
                string t = mode == 2 ? string.Format("{0:00}:{1:00}", s / 60, s % 60) : s.ToString();
                label.Text = string.IsNullOrEmpty(fmt) ? t : string.Format(fmt, t);
                if (s > 0)
                    yield return new _Wait(1f);
            }
            if (onEnd != null)
                onEnd();
        }

        /// <summary>
        /// Pops the view in: scale 0.8 to 1, then onFinish.
        /// </summary>
        public static void WinScaleEffect2(object o, RgView target, MDele.MCallback onFinish = null)
        {
            target.SetScale(0.8f);
            TweenScale t = target.SetTweenTowardScale(1f, 0.2f, UITweener.Style.Once, UITweener.Method.EaseOut);
            if (onFinish != null)
                EventDelegate.Add(t.onFinished, delegate { onFinish(); }, true);
        }
    }
}
