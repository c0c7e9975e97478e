// Stand-in for the Unity engine: the transform hierarchy (local values under the parent, world values through it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		[NonSerialized] internal Transform p;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get => lp;
			set => lp = value;
		}

		public Quaternion localRotation
		{
			get => lr;
			set => lr = value;
		}

		public Vector3 localScale
		{
			get => ls;
			set => ls = value;
		}

		public Vector3 position
		{
			get => p == null ? lp : p.Point(lp);
			set => lp = p == null ? value : p.InversePoint(value);
		}

		public Quaternion rotation
		{
			get => p == null ? lr : p.rotation * lr;
			set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value, rotation);
		}

		public Vector3 up => rotation * Vector3.up;

		public Transform parent
		{
			get => p;
			set => SetParent(value);
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>Keeps the world position, rotation and (roughly) scale.</summary>
		public void SetParent(Transform parent)
		{
			for (Transform t = parent; t != null; t = t.p)
			{
				if (ReferenceEquals(t, this))
				{
					return;
				}
			}
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = Lossy();
			bool was = gameObject.activeInHierarchy;
			Attach(parent);
			position = wp;
			rotation = wr;
			ls = p == null ? ws : Vector3.Divide(ws, p.Lossy());
			if (was != gameObject.activeInHierarchy)
			{
				Runtime.Sync(gameObject);
			}
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				lr = lr * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, rotation);
		}

		/// <summary>Sets the parent without keeping world values.</summary>
		internal void Attach(Transform parent)
		{
			p?.children.Remove(this);
			p = parent;
			p?.children.Add(this);
		}

		Vector3 Point(Vector3 v)
		{
			Vector3 r = lp + lr * Vector3.Scale(ls, v);
			return p == null ? r : p.Point(r);
		}

		Vector3 InversePoint(Vector3 v)
		{
			Vector3 local = p == null ? v : p.InversePoint(v);
			return Vector3.Divide(Quaternion.Inverse(lr) * (local - lp), ls);
		}

		Vector3 Lossy() => p == null ? ls : Vector3.Scale(p.Lossy(), ls);
	}

	/// <summary>Takes the place of the object's Transform when added.</summary>
	public class RectTransform : Transform
	{
		/// <summary>
		/// Only stored here and never moves or resizes anything; in Unity it is derived from the
		/// anchors and offsets, and setting it resizes the rect.
		/// </summary>
		public Vector2 sizeDelta { get; set; }
	}
}
