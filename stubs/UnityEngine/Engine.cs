// The host's side of the Unity stand-in (not Unity API): runs frames, clicks objects and lists the tree of active objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> mObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> mBehaviours = new List<MonoBehaviour>();
		static readonly List<(float time, Object obj)> mLater = new List<(float, Object)>();
		static readonly Dictionary<Type, (MethodInfo start, MethodInfo update)> mMethods = new Dictionary<Type, (MethodInfo, MethodInfo)>();

		internal static void Later(Object o, float delay) => mLater.Add((Time.time + delay, o));

		/// <summary>One frame: time, due delayed Destroys, Start of new behaviours, then Update of all (those present at the frame's start).</summary>
		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			var due = mLater.FindAll(l => l.time <= Time.time);
			mLater.RemoveAll(l => l.time <= Time.time);
			foreach (var l in due) Object.Destroy(l.obj);
			var list = mBehaviours.ToArray();
			foreach (var b in list)
				if (!b.mStarted && Live(b)) { b.mStarted = true; Call(b, true); }
			foreach (var b in list)
				if (b.mStarted && Live(b)) Call(b, false);
		}

		static bool Live(MonoBehaviour b) => !b.mDead && b.enabled && b.gameObject.activeInHierarchy;

		/// <summary>Calls the behaviour's Start() or Update() of any access level, declared on its type or a base type.</summary>
		static void Call(MonoBehaviour b, bool start)
		{
			Type t = b.GetType();
			if (!mMethods.TryGetValue(t, out var m)) mMethods[t] = m = (Method(t, "Start"), Method(t, "Update"));
			(start ? m.start : m.update)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		static MethodInfo Method(Type t, string name)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (; t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var mi = t.GetMethod(name, all, null, Type.EmptyTypes, null);
				if (mi != null) return mi;
			}
			return null;
		}

		/// <summary>A touch on an active object: its UIEventListener's onPress(true), onPress(false), onClick. False if it has no onClick.</summary>
		public static bool Click(GameObject go)
		{
			var l = go != null && go.activeInHierarchy ? go.GetComponent<UIEventListener>() : null;
			if (l == null || l.onClick == null) return false;
			l.onPress?.Invoke(go, true);
			l.onPress?.Invoke(go, false);
			l.onClick(go);
			return true;
		}

		/// <summary>The active objects, depth-first, top objects in creation order.</summary>
		public static List<GameObject> Active() => Walk(null);

		/// <summary>One line per active object: index, indent, name, [atlas/sprite] or [texture], "label text", (local x,y), * if clickable.</summary>
		public static string Tree()
		{
			var sb = new StringBuilder();
			Walk(sb);
			return sb.ToString();
		}

		static List<GameObject> Walk(StringBuilder sb)
		{
			var l = new List<GameObject>();
			foreach (var o in mObjects) if (o.transform.parent is null) Walk(o.transform, 0, l, sb);
			return l;
		}

		static void Walk(Transform t, int depth, List<GameObject> l, StringBuilder sb)
		{
			GameObject go = t.gameObject;
			if (!go.activeSelf) return;
			if (sb != null) Line(sb, l.Count, depth, go);
			l.Add(go);
			foreach (var c in t.mChildren) Walk(c, depth + 1, l, sb);
		}

		static void Line(StringBuilder sb, int n, int depth, GameObject go)
		{
			sb.Append(n).Append("  ").Append(' ', depth * 2).Append(go.name);
			var sp = go.GetComponent<UISprite>();
			if (sp != null) sb.Append(" [").Append(sp.atlas?.name).Append('/').Append(sp.spriteName).Append(']');
			var tx = go.GetComponent<UITexture>();
			if (tx != null) sb.Append(" [").Append(tx.mainTexture?.name).Append(']');
			var lb = go.GetComponent<UILabel>();
			if (lb != null) sb.Append(" \"").Append(lb.text?.Replace("\n", "\\n")).Append('"');
			Vector3 p = go.transform.localPosition;
			sb.Append(" (").Append(p.x.ToString("0.##", CultureInfo.InvariantCulture)).Append(',')
				.Append(p.y.ToString("0.##", CultureInfo.InvariantCulture)).Append(')');
			var el = go.GetComponent<UIEventListener>();
			if (el != null && el.onClick != null) sb.Append(" *");
			sb.Append('\n');
		}

		/// <summary>An active object by its Tree() index, or the first active one (tree order) with that name.</summary>
		public static GameObject Find(string nameOrIndex)
		{
			var l = Active();
			if (int.TryParse(nameOrIndex, out int i)) return i >= 0 && i < l.Count ? l[i] : null;
			return l.Find(o => o.name == nameOrIndex);
		}

		/// <summary>Destroys every object and behaviour, pending Destroys and the time (for tests).</summary>
		public static void Reset()
		{
			foreach (var o in mObjects)
			{
				o.mDead = true;
				foreach (var c in o.mComps) c.mDead = true;
			}
			mObjects.Clear();
			mBehaviours.Clear();
			mLater.Clear();
			Time.deltaTime = 0f;
			Time.time = 0f;
			Random.Reseed();
		}
	}
}
