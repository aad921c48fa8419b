// Stand-in for NGUI's widgets, sprite, label, texture, atlas, panel, scroll view and event listener (global namespace; no drawing).
using UnityEngine;

/// <summary>
/// Only holds the values the game sets on NGUI components. No stub class reads them back, so
/// changing width, depth, fill or clipping has no further effect, unlike NGUI, which rebuilds the
/// widget or panel.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public int depth;
	public int width = 100;
	public int height = 100;
	public Pivot pivot = Pivot.Center;
	public Color color = Color.white;
	public float alpha { get => color.a; set => color.a = value; }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	public Type type;
	public FillDirection fillDirection;
	public float fillAmount = 1f;
	public bool invert;
}

public class UIAtlas : Object { }

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public int fontSize = 16;
	public FontStyle fontStyle;
	public int spacingX, spacingY;
	public int overflowWidth;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Vector2 effectDistance;
}

public class UIDrawCall
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

public class UIPanel : MonoBehaviour
{
	public enum RenderQueue { Automatic, StartAt, Explicit }

	public int depth;
	public float alpha = 1f;
	public RenderQueue renderQueue;
	public UIDrawCall.Clipping clipping;
	public Vector4 baseClipRegion;
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement;
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

/// <summary>Engine.Click fires onPress(true), onPress(false) and onClick, as a touch does in NGUI.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public object parameter;
	public VoidDelegate onClick;
	public BoolDelegate onPress;

	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}
