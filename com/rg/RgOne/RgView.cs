/*
 * Wraps a GameObject and, when it has one, its NGUI widget, so callers can move, rotate, scale,
 * size, colour and tween views through one API. Subclasses set go and mWidget in their
 * constructors. RgContainer leaves mWidget null, so widget members such as Width, SetWH, SetAlpha
 * and SetColor are meant for sprites, labels and textures. Place is the setup step that every
 * factory runs: it parents the object, resets its local transform and stores the depth. The tween
 * helpers start NGUI tweens from the current transform and return the tweener for further setup.
 */
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// Common base of the view wrappers: a GameObject with its transform and, for sprites, labels and
    /// textures, the NGUI widget on it. RgCreator builds them.
    /// </summary>
    public class RgView
    {
        public GameObject go;
        protected UIWidget mWidget;
        /// <summary>
        /// Gives Depth a value for objects that have no widget; Place writes it for every view.
        /// </summary>
        protected int mDepth;

        /// <summary>
        /// Read through go on every access, so go must be set before any other member is used.
        /// </summary>
        public Transform tf { get { return go.transform; } }

        public bool active { get { return go.activeSelf; } set { go.SetActive(value); } }

        /// <summary>
        /// The widget's depth; a container keeps the depth it was created with.
        /// </summary>
        public int Depth { get { return mWidget != null ? mWidget.depth : mDepth; } }

        /// <summary>
        /// Each setter copies the vector, changes one component and writes the vector back, because
        /// a Transform's vector properties return copies.
        /// </summary>
        public float X { get { return tf.localPosition.x; } set { Vector3 p = tf.localPosition; p.x = value; tf.localPosition = p; } }
        public float Y { get { return tf.localPosition.y; } set { Vector3 p = tf.localPosition; p.y = value; tf.localPosition = p; } }
        /// <summary>
        /// Rounds the Euler angle Unity reports, which lies between 0 and 360, so a value set as
        /// -90 reads back as 270.
        /// </summary>
        public int RY { get { return Mathf.RoundToInt(tf.localEulerAngles.y); } set { Vector3 e = tf.localEulerAngles; e.y = value; tf.localEulerAngles = e; } }
        public int RZ { get { return Mathf.RoundToInt(tf.localEulerAngles.z); } set { Vector3 e = tf.localEulerAngles; e.z = value; tf.localEulerAngles = e; } }
        public float SX { get { return tf.localScale.x; } set { Vector3 s = tf.localScale; s.x = value; tf.localScale = s; } }
        public float SY { get { return tf.localScale.y; } set { Vector3 s = tf.localScale; s.y = value; tf.localScale = s; } }

        /// <summary>
        /// Rounded to whole pixels when set, so 10.6 becomes 11.
        /// </summary>
        public float Width { get { return mWidget.width; } set { mWidget.width = Mathf.RoundToInt(value); } }
        public int Height { get { return mWidget.height; } }

        /// <summary>
        /// Hangs the object under parent at (x, y) with unit scale and the given depth.
        /// </summary>
        internal void Place(Transform parent, float x, float y, int depth)
        {
            // The parent is set first so that the local values below are relative to the new
            // parent. Assigning parent keeps the world position, and the following lines override
            // that.
            tf.parent = parent;
            tf.localPosition = new Vector3(x, y, 0);
            tf.localRotation = Quaternion.identity;
            tf.localScale = Vector3.one;
            mDepth = depth;
            if (mWidget != null)
                mWidget.depth = depth;
        }

        public static UIEventListener GetListener(GameObject go)
        {
            return UIEventListener.Get(go);
        }

        public UIEventListener GetEventLis(bool a = false, bool b = false, bool c = false)
        {
            return UIEventListener.Get(go);
        }

        public void SetDrag(UIScrollView sv)
        {
            // Adds a new UIDragScrollView on each call, so two calls leave two of them on the
            // object.
            go.AddComponent<UIDragScrollView>().scrollView = sv;
        }

        public void SetPos(float x, float y)
        {
            // Keeps the current z, whereas Place resets z to 0.
            tf.localPosition = new Vector3(x, y, tf.localPosition.z);
        }

        public Vector2 GetPos()
        {
            return new Vector2(X, Y);
        }

        /// <summary>
        /// Uniform scale; a mirrored view (negative x scale) stays mirrored.
        /// </summary>
        public void SetScale(float s)
        {
            tf.localScale = Scaled(s);
        }

        public void SetScale(Vector3 s)
        {
            tf.localScale = s;
        }

        private Vector3 Scaled(float s)
        {
            // Only the sign of x survives. With an x scale of -2 and s of 0.5 the result is (-0.5,
            // 0.5, 0.5), and any sign on y or z is dropped.
            return new Vector3(tf.localScale.x < 0 ? -s : s, s, s);
        }

        public void SetWH(float w, float h)
        {
            mWidget.width = Mathf.RoundToInt(w);
            mWidget.height = Mathf.RoundToInt(h);
        }

        public void SetAlpha(float a)
        {
            mWidget.alpha = a;
        }

        public void SetColor(Color c)
        {
            mWidget.color = c;
        }

        /// <summary>
        /// Colour written as 0xRRGGBBAA.
        /// </summary>
        public void SetColor(uint rgba)
        {
            mWidget.color = ToColor(rgba);
        }

        internal static Color ToColor(uint rgba)
        {
            // Each byte is shifted down and masked. For example, 0xFF000080 gives red 1, green 0,
            // blue 0 and alpha 128/255, about 0.5.
            return new Color((rgba >> 24 & 0xff) / 255f, (rgba >> 16 & 0xff) / 255f, (rgba >> 8 & 0xff) / 255f, (rgba & 0xff) / 255f);
        }

        private static T Tw<T>(T t, UITweener.Style style, UITweener.Method method) where T : UITweener
        {
            // Sets the playback style and easing on a tween that Begin has already started, and
            // returns the tween for chaining.
            t.style = style;
            t.method = method;
            return t;
        }

        /// <summary>
        /// Moves by (x, y) from the current local position.
        /// </summary>
        public TweenPosition SetTweenPos(float x, float y, float duration, UITweener.Style style, UITweener.Method method = UITweener.Method.Linear)
        {
            // The target comes from the position at call time, so a call made during a tween
            // offsets from wherever the view is at that moment.
            return Tw(TweenPosition.Begin(go, duration, tf.localPosition + new Vector3(x, y, 0)), style, method);
        }

        /// <summary>
        /// Moves to the local position (x, y).
        /// </summary>
        public TweenPosition SetTweenTowardPos(float x, float y, float duration, UITweener.Style style, UITweener.Method method)
        {
            // Keeps the current z, so only x and y move.
            return Tw(TweenPosition.Begin(go, duration, new Vector3(x, y, tf.localPosition.z)), style, method);
        }

        /// <summary>
        /// Scales by a factor of the current scale.
        /// </summary>
        public TweenScale SetTweenScale(float scale, float duration, UITweener.Style style, UITweener.Method method = UITweener.Method.Linear)
        {
            // Multiplies all three axes, so a mirrored view stays mirrored. A factor of 0.5 on (2,
            // 2, 1) targets (1, 1, 0.5).
            return Tw(TweenScale.Begin(go, duration, tf.localScale * scale), style, method);
        }

        public TweenScale SetTweenTowardScale(float scale, float duration, UITweener.Style style = UITweener.Style.Once, UITweener.Method method = UITweener.Method.Linear)
        {
            // Unlike SetTweenScale, this target is absolute, and Scaled applies the same sign rule
            // that SetScale uses.
            return Tw(TweenScale.Begin(go, duration, Scaled(scale)), style, method);
        }

        public TweenColor SetTweenTowardAlpha(float alpha, float duration, UITweener.Style style = UITweener.Style.Once)
        {
            // With no widget the base colour is white. Otherwise the tween keeps the current RGB
            // and changes only alpha.
            Color c = mWidget != null ? mWidget.color : Color.white;
            c.a = alpha;
            return Tw(TweenColor.Begin(go, duration, c), style, UITweener.Method.Linear);
        }
    }

    public class RgSprite : RgView
    {
        public UISprite mUISprite;

        internal RgSprite(UISprite sprite)
        {
            // Fills both the typed field and the base mWidget, so the base members act on this
            // sprite.
            go = sprite.gameObject;
            mUISprite = sprite;
            mWidget = sprite;
        }

        public void SetStyle(UIBasicSprite.Type type)
        {
            mUISprite.type = type;
        }

        public void SetFillAmount(float v)
        {
            mUISprite.fillAmount = v;
        }

        public void SetFillAmountDir(UIBasicSprite.FillDirection dir)
        {
            // Also sets the type to Filled, so the caller does not have to call SetStyle first.
            mUISprite.type = UIBasicSprite.Type.Filled;
            mUISprite.fillDirection = dir;
        }

        public void SetWHScale(float s)
        {
            // Scales the widget's pixel size from its current size, so 100×40 with 1.5 becomes
            // 150×60. The transform scale is left unchanged.
            SetWH(mUISprite.width * s, mUISprite.height * s);
        }
    }

    public class RgLabel : RgView
    {
        private UILabel mUILabel;

        internal RgLabel(UILabel label)
        {
            go = label.gameObject;
            mUILabel = label;
            mWidget = label;
        }

        public string Text { get { return mUILabel.text; } set { mUILabel.text = value; } }
        public FontStyle FontStyle { set { mUILabel.fontStyle = value; } }
        public int SpacingX { set { mUILabel.spacingX = value; } }
        public int SpacingY { set { mUILabel.spacingY = value; } }

        public void SetMaxWidth(int w)
        {
            mUILabel.overflowWidth = w;
        }

        public void SetOutline(Color c, float x = 1, float y = 1)
        {
            mUILabel.effectStyle = UILabel.Effect.Outline;
            mUILabel.effectColor = c;
            // x and y are the outline offsets, 1 each by default.
            mUILabel.effectDistance = new Vector2(x, y);
        }

        public void SetOutline(uint rgba, float x = 1, float y = 1)
        {
            SetOutline(ToColor(rgba), x, y);
        }
    }

    public class RgTexture : RgView
    {
        internal RgTexture(UITexture texture)
        {
            go = texture.gameObject;
            mWidget = texture;
        }

        /// <summary>
        /// Makes the texture take clicks (and so stop them).
        /// </summary>
        public void GetCollider()
        {
            UIEventListener.Get(go);
        }
    }

    public class RgContainer : RgView
    {
        /// <summary>
        /// The container it was created in (set by RgCreator for container parents).
        /// </summary>
        public RgContainer parent;
        private UIPanel mPanel;

        protected RgContainer()
        {
        }

        public RgContainer(GameObject _go)
        {
            // A plain container has no widget, so its Depth is the value that Place stored.
            go = _go;
        }

        public UIPanel SetPanel()
        {
            // The panel is added only once; later calls return the same one.
            if (mPanel == null)
                mPanel = go.AddComponent<UIPanel>();
            return mPanel;
        }

        public UIScrollView SetDragScrollView(UIScrollView.Movement movement, UIWidget.Pivot pivot, float f, bool b = false)
        {
            // A panel is made sure of first. Each call still adds a new UIScrollView.
            SetPanel();
            UIScrollView sv = go.AddComponent<UIScrollView>();
            sv.movement = movement;
            return sv;
        }
    }
}
