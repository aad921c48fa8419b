// Stand-in for NGUI's UITweener, TweenPosition, TweenScale, TweenColor and EventDelegate (global namespace), timed by Engine.Frame.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot;
	internal Callback mCallback;

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);

	/// <summary>Adds the callback unless the list has it already.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (var d in list) if (d.mCallback == callback) return d;
		var ed = new EventDelegate { mCallback = callback, oneShot = oneShot };
		list.Add(ed);
		return ed;
	}

	/// <summary>Runs every callback; one-shot ones are removed after they ran. Copes with the list changing meanwhile.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count;)
		{
			var d = list[i];
			d.mCallback();
			if (i >= list.Count) break;
			if (list[i] != d) continue;
			if (d.oneShot) { list.RemoveAt(i); continue; }
			i++;
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, BounceOut }
	public enum Style { Once, PingPong }

	public Method method;
	public Style style;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor, mDir = 1f;
	List<EventDelegate> mTemp;

	void Update()
	{
		mFactor += (duration > 0f ? 1f / duration : 1000f) * mDir * Time.deltaTime;
		if (style == Style.PingPong && mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.FloorToInt(mFactor)); mDir = -mDir; }
		else if (style == Style.PingPong && mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.FloorToInt(mFactor); mDir = -mDir; }

		if (style != Style.Once || (duration != 0f && mFactor >= 0f && mFactor <= 1f)) { Sample(mFactor); return; }
		// Once and done: the end value, off, then onFinished (callbacks added meanwhile go to a fresh list, as in NGUI).
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor);
		enabled = false;
		mTemp = onFinished;
		onFinished = new List<EventDelegate>();
		EventDelegate.Execute(mTemp);
		foreach (var d in mTemp) if (!d.oneShot) EventDelegate.Add(onFinished, d.mCallback, false);
		mTemp = null;
	}

	/// <summary>Applies the eased factor (NGUI's curves).</summary>
	protected void Sample(float factor)
	{
		float v = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v)); break;
			case Method.EaseOut: v = Mathf.Sin(0.5f * Mathf.PI * v); break;
			case Method.BounceOut: v = 1f - Bounce(1f - v); break;
		}
		OnUpdate(v);
	}

	static float Bounce(float v)
	{
		if (v < 0.363636f) return 7.5685f * v * v;
		if (v < 0.727272f) { v -= 0.545454f; return 7.5625f * v * v + 0.75f; }
		if (v < 0.90909f) { v -= 0.818181f; return 7.5625f * v * v + 0.9375f; }
		v -= 0.9545454f;
		return 7.5625f * v * v + 0.984375f;
	}

	protected abstract void OnUpdate(float factor);

	/// <summary>NGUI's Begin: the object's tween of this type (added if missing), reset to a fresh Once run and enabled.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
	{
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		c.mFactor = 0f;
		c.mDir = 1f;
		c.duration = duration;
		c.style = Style.Once;
		c.onFinished.Clear();
		c.mTemp?.Clear();
		c.enabled = true;
		return c;
	}

	/// <summary>A zero duration jumps to the end at once, without onFinished (as NGUI).</summary>
	protected void EndIfInstant()
	{
		if (duration <= 0f) { Sample(1f); enabled = false; }
	}
}

/// <summary>Tweens localPosition.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float f) => transform.localPosition = from * (1f - f) + to * f;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var c = Begin<TweenPosition>(go, duration);
		c.from = go.transform.localPosition;
		c.to = pos;
		c.EndIfInstant();
		return c;
	}
}

/// <summary>Tweens localScale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float f) => transform.localScale = from * (1f - f) + to * f;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var c = Begin<TweenScale>(go, duration);
		c.from = go.transform.localScale;
		c.to = scale;
		c.EndIfInstant();
		return c;
	}
}

/// <summary>Tweens the color of the object's UIWidget; with no widget, the alpha of its UIPanel or of every widget below it.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	Color mColor = Color.white;

	public Color value
	{
		get
		{
			var w = GetComponent<UIWidget>();
			if (w != null) return w.color;
			var p = GetComponent<UIPanel>();
			return p != null ? new Color(mColor.r, mColor.g, mColor.b, p.alpha) : mColor;
		}
		set
		{
			mColor = value;
			var w = GetComponent<UIWidget>();
			var p = GetComponent<UIPanel>();
			if (w != null) w.color = value;
			else if (p != null) p.alpha = value.a;
			else
			{
				var all = new List<UIWidget>();
				gameObject.Collect(all, true);
				foreach (var c in all) c.alpha = value.a;
			}
		}
	}

	protected override void OnUpdate(float f) => value = Color.Lerp(from, to, f);

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		var c = Begin<TweenColor>(go, duration);
		c.from = c.value;
		c.to = color;
		c.EndIfInstant();
		return c;
	}
}
