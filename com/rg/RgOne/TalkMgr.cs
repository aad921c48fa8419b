using System.Collections;
using System.Collections.Generic;
using obdelin;
using UnityEngine;

namespace com.rg.RgOne
{
    public enum TalkDirection
    {
        Left,
        Right,
    }

    public enum TalkShake
    {
        UpDown,
    }

    /// <summary>
    /// The actors' art: body, decorations, faces (eye and mouth sprites of a CONFIG_BROW row, placed at
    /// its "x,y" positions on the body), blinking eyes, shakes, and the talk groups.
    /// The face atlas of a body sprite "x_stand" is "ActorTalk/x/x".
    /// </summary>
    public class TalkMgr
    {
        private static TalkMgr mInstance;
        public static TalkMgr inst { get { if (mInstance == null) mInstance = new TalkMgr(); return mInstance; } }

        /// <summary>
        /// The blinking eyes by actor id; a blink task stops when its entry is removed or replaced.
        /// </summary>
        public Dictionary<int, WinkEye> mWinkEyes = new Dictionary<int, WinkEye>();

        public CONFIG_ACTER GetTalkActorData(int id)
        {
            return TableMgr.inst.GetActorData(id);
        }

        public CONFIG_BROW GetBrowData(int id)
        {
            return TableMgr.inst.BrowArray.items.Find(d => d.id == id);
        }

        internal static string TalkPath(string route)
        {
            string name = route.Replace("_stand", string.Empty);
            return "ActorTalk/" + name + "/" + name;
        }

        /// <summary>
        /// The actor's first expression (first id of feeldesc).
        /// </summary>
        internal CONFIG_BROW FirstBrow(CONFIG_ACTER actor)
        {
            return GetBrowData(UtilG.ConvertToInt32(actor.feeldesc.Split(',')[0]));
        }

        /// <summary>
        /// The body sprite with its decorations and the mouth of the first expression.
        /// </summary>
        internal RgSprite CreateActor(Transform parent, float x, float y, int depth, int actorId, out RgSprite mouth)
        {
            CONFIG_ACTER actor = GetTalkActorData(actorId);
            string path = TalkPath(actor.route);
            RgSprite npc = RgCreator.CreateSprite(parent, "externalNGUI/Atlas/" + path, actor.route, x, y, depth);
            GetDecorations(npc, path, actor.decorations, actor.flipf, actor.position, false);
            CONFIG_BROW brow = FirstBrow(actor);
            mouth = GetFace(npc, path, brow.mouth, brow.flipm, brow.positionm);
            return npc;
        }

        public void GetDecorations(RgSprite npc, string path, string decorations, string flipf, string position, bool b)
        {
            if (!string.IsNullOrEmpty(decorations))
                GetFace(npc, path, decorations, flipf, position, b);
        }

        /// <summary>
        /// A face part on the body at position "x,y", mirrored when flip is "1"; null when the
        /// expression has no such part.
        /// </summary>
        public RgSprite GetFace(RgSprite npc, string path, string name, string flip, string position, bool b = false)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            string[] pos = position.Split(',');
            RgSprite face = RgCreator.CreateSprite(npc.tf, "externalNGUI/Atlas/" + path, name, UtilG.ConvertToFloat(pos[0]), UtilG.ConvertToFloat(pos[1]), npc.Depth + 1);
            if (flip == "1")
                face.RY = 180;
            return face;
        }

        /// <summary>
        /// The emotion bubble (sprite named after its id) beside the face, on the side dir.
        /// </summary>
        public RgSprite GetFaceIcon(int id, RgSprite npc, RgSprite face, TalkDirection dir, bool b)
        {
            float x = face.X + (dir == TalkDirection.Right ? 80 : -80);
            return RgCreator.CreateSprite(npc.tf, "internalNGUI/Atlas/FaceIcon/FaceIcon", id.ToString(), x, face.Y + 80, npc.Depth + 2);
        }

        /// <summary>
        /// Puts the open eyes at the first expression's eye position and blinks them (close, then
        /// open) every few seconds.
        /// </summary>
        public ITask[] StartWink(RgSprite npc, string open, string close, int actorId, int i, bool b)
        {
            CONFIG_BROW brow = FirstBrow(GetTalkActorData(actorId));
            WinkEye wink = new WinkEye();
            wink.mEye = GetFace(npc, TalkPath(npc.mUISprite.spriteName), open, brow.flipe, brow.positione);
            mWinkEyes[actorId] = wink;
            return new ITask[] { TaskManager.inst.RunSimpleTask(Wink(wink, actorId, open, close)) };
        }

        private IEnumerator Wink(WinkEye wink, int actorId, string open, string close)
        {
            WinkEye now;
            while (true)
            {
                yield return new _Wait(UnityEngine.Random.Range(2f, 4f));
                if (!mWinkEyes.TryGetValue(actorId, out now) || now != wink)
                    yield break;
                wink.mEye.mUISprite.spriteName = close;
                yield return new _Wait(0.15f);
                if (!mWinkEyes.TryGetValue(actorId, out now) || now != wink)
                    yield break;
                wink.mEye.mUISprite.spriteName = open;
            }
        }

        public void StopWinkTask(ITask[] tasks)
        {
            foreach (ITask task in tasks)
                TaskManager.inst.StopTask(task);
        }

        /// <summary>
        /// A short shake of the body (up and down).
        /// </summary>
        public ITask NpcShake(RgSprite npc, TalkShake shake, int i)
        {
            return TaskManager.inst.RunSimpleTask(Shake(npc));
        }

        private IEnumerator Shake(RgSprite npc)
        {
            for (int k = 0; k < 6; k++)
            {
                npc.Y += k % 2 == 0 ? 10 : -10;
                yield return new _Wait(0.05f);
            }
        }

        public TalkGroup AddTalkGroups(int id, int i, bool b)
        {
            return new TalkGroup(id);
        }
    }

    /// <summary>
    /// A blinking eye sprite (TalkMgr.mWinkEyes).
    /// </summary>
    public class WinkEye
    {
        public RgSprite mEye;

        public void RemoveEyeSprite()
        {
            mEye = UtilG.Destroy(mEye);
        }
    }

    /// <summary>
    /// A dialogue box over the screen showing the lines of a talk group: the CONFIG_TALKUNIT rows of
    /// that group in table order, each line the language text keyed by the unit's ID. A click on the
    /// box shows the next line; after the last, or on skip, the box closes, maze input comes back
    /// (unless mShouldReturnMazeInput was cleared) and mOnEnd runs.
    /// </summary>
    public class TalkGroup
    {
        public bool mShouldReturnMazeInput = true;
        public MDele.MCallback mOnEnd;
        private List<string> mLines = new List<string>();
        private int mIndex;
        private RgContainer mCont;
        private RgLabel mText;

        public TalkGroup(int id)
        {
            foreach (CONFIG_TALKUNIT unit in TableMgr.inst.TalkUnitArray.items)
            {
                if (unit.group == id)
                    mLines.Add(MultiLanguage.inst.Format(unit.ID.ToString()));
            }
            mCont = RgCreator.CreateContainer(UMain.mr.transform, "TalkGroup", 0, 0, 0);
            mCont.SetPanel().depth = 50;
            UtilUI.CreateCoverLayer(mCont, 255, 0.01f);
            RgSprite box = RgCreator.CreateSprite(mCont, "internalNGUI/Atlas/Base/Base", "talk_bg", 0, -250, 1);
            box.SetStyle(UIBasicSprite.Type.Sliced);
            box.SetWH(1000, 180);
            mText = RgCreator.CreateText(box.tf, mLines.Count > 0 ? mLines[0] : string.Empty, -470, 70, 2, 26, UIWidget.Pivot.TopLeft);
            mText.SetMaxWidth(940);
            box.GetEventLis().onClick += delegate (GameObject _go) { Next(); };
            RgSprite skip = RgCreator.CreateSprite(mCont, "internalNGUI/Atlas/Base/Base", "blueBtn_bg", 520, 280, 1);
            RgCreator.CreateText(skip.tf, "跳过", 0, 0, 2, 25);
            skip.GetEventLis().onClick += delegate (GameObject _go) { End(); };
        }

        private void Next()
        {
            if (++mIndex < mLines.Count)
                mText.Text = mLines[mIndex];
            else
                End();
        }

        private void End()
        {
            mCont = UtilG.Destroy(mCont);
            if (mShouldReturnMazeInput)
                MazeMgr.inst.CanInput();
            if (mOnEnd != null)
                mOnEnd();
        }
    }
}
