// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Renderer and Material (no engine here).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns; a destroyed object compares equal to null, as in Unity.</summary>
	public class Object
	{
		internal bool mDead;
		string mName;

		public virtual string name { get => mName; set => mName = value; }

		public static void Destroy(Object o) => Destroy(o, 0f);

		public static void Destroy(Object o, float delay)
		{
			if (o is null) return;
			// With no delay the object is marked dead at once and equals null on the very next
			// line, whereas Unity puts off destruction until the end of the current frame.
			if (delay > 0f) Engine.Later(o, delay); else o.Kill();
		}

		internal virtual void Kill() => mDead = true;

		public static bool operator ==(Object a, Object b) => a is null || a.mDead ? b is null || b.mDead : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> mComps = new List<Component>();
		bool mActive = true;

		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			mComps.Add(transform);
			Engine.mObjects.Add(this);
		}

		public bool activeSelf => mActive;
		public bool activeInHierarchy => mActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes here, unlike Unity, which also calls OnEnable or OnDisable on the
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) => mActive = value;

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			mComps.Add(c);
			if (c is MonoBehaviour b) Engine.mBehaviours.Add(b);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (var c in mComps) if (c is T t) return t;
			return null;
		}

		/// <summary>This object's and its active children's components (depth-first), as Unity.</summary>
		public T GetComponentInChildren<T>() where T : class
		{
			var l = new List<T>();
			Collect(l, false);
			return l.Count > 0 ? l[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			var l = new List<T>();
			Collect(l, false);
			return l.ToArray();
		}

		internal void Collect<T>(List<T> l, bool inactive) where T : class
		{
			foreach (var c in mComps) if (c is T t) l.Add(t);
			foreach (var ch in transform.mChildren) if (inactive || ch.gameObject.mActive) ch.gameObject.Collect(l, inactive);
		}

		/// <summary>Destroys the children too and leaves the tree and the behaviour list.</summary>
		internal override void Kill()
		{
			if (mDead) return;
			foreach (var ch in transform.mChildren.ToArray()) ch.gameObject.Kill();
			transform.SetParent(null);
			foreach (var c in mComps)
			{
				c.mDead = true;
				if (c is MonoBehaviour b) Engine.mBehaviours.Remove(b);
			}
			mDead = true;
			Engine.mObjects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

		internal override void Kill()
		{
			if (mDead) return;
			mDead = true;
			gameObject.mComps.Remove(this);
			if (this is MonoBehaviour b) Engine.mBehaviours.Remove(b);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	/// <summary>Engine.Frame calls its Start() once, before the first Update(), and Update() every frame.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool mStarted;
	}

	public class Renderer : Component
	{
		Material mMaterial;
		/// <summary>
		/// The first read makes one blank Material and later reads return it, where Unity copies
		/// the shared material.
		/// </summary>
		public Material material { get => mMaterial ??= new Material(); set => mMaterial = value; }
	}

	public class Material : Object
	{
		public int renderQueue;
	}
}
