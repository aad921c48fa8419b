/*
 * Builds NGUI views in code. Each factory creates a new GameObject, adds the widget it needs
 * (UISprite, UILabel or UITexture), sets its content and pivot, wraps it in the matching view
 * class and calls Place to parent and position it. Every factory has two forms: the RgContainer
 * form passes on the container's transform, and the Transform form does the work. Only the
 * RgContainer form of CreateContainer records the parent container on the result.
 */
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// Builds the views. Each object hangs under its parent at (x, y), its widget at the given depth.
    /// A sprite's object is named after the sprite, a label's "label", a texture's after the texture.
    /// </summary>
    public class RgCreator
    {
        public static RgContainer CreateContainer(RgContainer parent, string name, float x, float y, int depth = 0, int i = 0)
        {
            // The Transform form does the placement. The parent link is set afterwards, because
            // that form has no RgContainer to record.
            RgContainer c = CreateContainer(parent.tf, name, x, y, depth, i);
            c.parent = parent;
            return c;
        }

        public static RgContainer CreateContainer(Transform parent, string name, float x, float y, int depth = 0, int i = 0)
        {
            RgContainer c = new RgContainer(new GameObject(name));
            c.Place(parent, x, y, depth);
            return c;
        }

        public static RgSprite CreateSprite(RgContainer parent, string atlas, string sprite, float x, float y, int depth = 0, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            return CreateSprite(parent.tf, atlas, sprite, x, y, depth, pivot);
        }

        public static RgSprite CreateSprite(Transform parent, string atlas, string sprite, float x, float y, int depth = 0, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            UISprite s = new GameObject(sprite).AddComponent<UISprite>();
            // atlas is a path under Resources that is loaded on each call, not an atlas object
            // that is already loaded.
            s.atlas = Resources.Load<UIAtlas>(atlas);
            s.spriteName = sprite;
            s.pivot = pivot;
            RgSprite v = new RgSprite(s);
            v.Place(parent, x, y, depth);
            return v;
        }

        public static RgLabel CreateText(RgContainer parent, string text, float x, float y, int depth, int fontSize, UIWidget.Pivot pivot = UIWidget.Pivot.Center, bool b = false)
        {
            return CreateText(parent.tf, text, x, y, depth, fontSize, pivot, b);
        }

        public static RgLabel CreateText(Transform parent, string text, float x, float y, int depth, int fontSize, UIWidget.Pivot pivot = UIWidget.Pivot.Center, bool b = false)
        {
            UILabel l = new GameObject("label").AddComponent<UILabel>();
            l.text = text;
            l.fontSize = fontSize;
            l.pivot = pivot;
            RgLabel v = new RgLabel(l);
            v.Place(parent, x, y, depth);
            return v;
        }

        public static RgTexture CreateTexture(RgContainer parent, string path, string name, float x, float y, int depth = 0, UIWidget.Pivot pivot = UIWidget.Pivot.Center, bool b = false)
        {
            return CreateTexture(parent.tf, path, name, x, y, depth, pivot, b);
        }

        public static RgTexture CreateTexture(Transform parent, string path, string name, float x, float y, int depth = 0, UIWidget.Pivot pivot = UIWidget.Pivot.Center, bool b = false)
        {
            UITexture t = new GameObject(name).AddComponent<UITexture>();
            // path is the Resources path of the image; name only names the GameObject.
            t.mainTexture = Resources.Load<Texture>(path);
            t.pivot = pivot;
            RgTexture v = new RgTexture(t);
            v.Place(parent, x, y, depth);
            return v;
        }
    }
}
