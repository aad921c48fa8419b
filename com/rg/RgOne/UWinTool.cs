using System.Collections;
using obdelin;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// Small shared windows: prompts, confirm dialogs, the talking npc, flying numbers.
    /// </summary>
    public class UWinTool
    {
        /// <summary>
        /// A one-line prompt at height y over everything; it fades out after a moment and is removed.
        /// </summary>
        public static void ShowTextPrompt(UMain rt, string msg, int depth = 10, float y = 0f)
        {
            RgContainer cont = RgCreator.CreateContainer(rt.transform, "TextPrompt", 0, y, 0);
            cont.SetPanel().depth = 100 + depth;
            RgSprite bg = RgCreator.CreateSprite(cont, "internalNGUI/Atlas/Base/Base", "tips_bg", 0, 0, 1);
            bg.SetStyle(UIBasicSprite.Type.Sliced);
            bg.SetWH(640, 60);
            RgCreator.CreateText(bg.tf, msg, 0, 0, 2, 26);
            TaskManager.inst.RunSimpleTask(FadeOut(cont));
        }

        private static IEnumerator FadeOut(RgContainer cont)
        {
            yield return new _Wait(1.5f);
            EventDelegate.Add(cont.SetTweenTowardAlpha(0, 0.5f).onFinished, delegate { UtilG.Destroy(cont); }, true);
        }

        private static RgContainer Dialog(Transform parent, string name, string title)
        {
            RgContainer cont = RgCreator.CreateContainer(parent, name, 0, 0, 0);
            cont.SetPanel().depth = 60;
            UtilUI.CreateCoverLayer(cont, 255, 0.5f);
            RgSprite bg = RgCreator.CreateSprite(cont, "internalNGUI/Atlas/Base4/Base4", "maintip_bg", 0, 0, 1);
            bg.SetStyle(UIBasicSprite.Type.Sliced);
            bg.SetWH(620, 360);
            RgCreator.CreateText(cont, title, 0, 140, 2, 30).SetColor(0x15718aff);
            return cont;
        }

        private static RgSprite Button(RgContainer cont, string sprite, string text, float x)
        {
            RgSprite btn = RgCreator.CreateSprite(cont, "internalNGUI/Atlas/Base/Base", sprite, x, -120, 2);
            btn.SetStyle(UIBasicSprite.Type.Sliced);
            btn.SetWH(180, 60);
            RgCreator.CreateText(btn.tf, text, 0, 0, 3, 25);
            return btn;
        }

        /// <summary>
        /// Title, message, an ok button (closes, then onOk) and a cancel button (closes).
        /// </summary>
        public static void ConfirmWinNew(UMain rt, string title, string msg, MDele.MCallback onOk, bool b, string okText, string s2, string s3, string cancelText)
        {
            RgContainer cont = Dialog(rt.transform, "ConfirmWin", title);
            RgLabel text = RgCreator.CreateText(cont, msg, 0, 30, 2, 24);
            text.SetColor(0x4d4d4dff);
            text.SetMaxWidth(540);
            Button(cont, "blueBtn_bg", okText, 140).GetEventLis().onClick += delegate (GameObject _go)
            {
                cont = UtilG.Destroy(cont);
                onOk();
            };
            Button(cont, "redBtn_bg", cancelText, -140).GetEventLis().onClick += delegate (GameObject _go) { cont = UtilG.Destroy(cont); };
        }

        /// <summary>
        /// The item (icon and name) with a message under it and one closing button.
        /// </summary>
        public static void ConfirmWinForItem(RgContainer parent, string title, CONFIG_ITEM item, object o, bool b, string msg, string btn)
        {
            RgContainer cont = Dialog(parent.tf, "ConfirmWinForItem", title);
            RgSprite icon = RgCreator.CreateSprite(cont, "externalNGUI/Atlas/Item/Item" + item.iconteam, item.icon, 0, 40, 2);
            RgCreator.CreateText(cont, MultiLanguage.inst.Format(item.name), 0, -20, 3, 24).SetColor(0xa5683bff);
            RgCreator.CreateText(icon.tf, msg, 40, -40, 3, 20, UIWidget.Pivot.Right).SetOutline(Color.white);
            Button(cont, "blueBtn_bg", btn, 0).GetEventLis().onClick += delegate (GameObject _go) { cont = UtilG.Destroy(cont); };
        }

        /// <summary>
        /// The actor's body with its first expression's mouth and blinking eyes, scaled.
        /// </summary>
        public static RgSprite CreateNpc(RgContainer parent, float x, float y, int actorId, bool b, float scale, ref RgSprite mouth, ref ITask[] eyeTask, int depth)
        {
            RgSprite npc = TalkMgr.inst.CreateActor(parent.tf, x, y, depth, actorId, out mouth);
            CONFIG_ACTER actor = TalkMgr.inst.GetTalkActorData(actorId);
            eyeTask = TalkMgr.inst.StartWink(npc, actor.open, actor.close, actorId, 0, false);
            npc.SetScale(scale);
            return npc;
        }

        /// <summary>
        /// The npc of the actor who wears the clothes, at that depth.
        /// </summary>
        public static RgSprite CreateDefaultNpc(RgContainer parent, float x, float y, int depth, int clothesId, ITask[] eyeTask, bool b, float scale)
        {
            RgSprite mouth = null;
            return CreateNpc(parent, x, y, UtilG.ConvertToInt32(TableMgr.inst.GetClothesData(clothesId).acter), b, scale, ref mouth, ref eyeTask, depth);
        }

        /// <summary>
        /// A flying number: red for damage, green for healing.
        /// </summary>
        public static RgContainer GetEffectNumText(Transform parent, string text, NumType type, float x, float y, int depth)
        {
            RgContainer cont = RgCreator.CreateContainer(parent, "EffectNum", x, y, depth);
            RgLabel num = RgCreator.CreateText(cont.tf, text, 0, 0, depth, 36);
            num.SetColor(type == NumType.HpNum ? 0x3cd25affu : 0xff4b3cffu);
            num.SetOutline(Color.white, 2, 2);
            Object.Destroy(cont.go, 1f);
            return cont;
        }
    }
}
