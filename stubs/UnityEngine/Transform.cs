// Stand-in for Unity's UnityEngine.Transform (no engine here): the object tree with local and world position, scale, rotation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> mChildren = new List<Transform>();
		Transform mParent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		internal Transform() { }

		public Transform parent { get => mParent; set => SetParent(value); }

		/// <summary>Moves this under p (null: to the top), keeping the local values.</summary>
		public void SetParent(Transform p)
		{
			mParent?.mChildren.Remove(this);
			mParent = p;
			p?.mChildren.Add(this);
		}

		public Transform GetChild(int i) => mChildren[i];

		public Vector3 lossyScale => mParent is null ? localScale : Vector3.Mul(mParent.lossyScale, localScale);

		public Quaternion rotation
		{
			get => mParent is null ? localRotation : mParent.rotation * localRotation;
			set => localRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value;
		}

		public Vector3 position
		{
			get => mParent is null ? localPosition : mParent.position + mParent.rotation * Vector3.Mul(mParent.lossyScale, localPosition);
			set => localPosition = mParent is null ? value
				: Vector3.Div(Quaternion.Inverse(mParent.rotation) * (value - mParent.position), mParent.lossyScale);
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		/// <summary>A Transform goes only with its GameObject.</summary>
		internal override void Kill() { }
	}
}
