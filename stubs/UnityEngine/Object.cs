// Stand-in for the Unity engine: the base of engine objects, with Instantiate, Destroy and lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string objectName;

		public virtual string name
		{
			get => objectName;
			set => objectName = value;
		}

		/// <summary>A destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed;
			bool bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Plain reference identity here, so a destroyed object does not Equals null; Unity's
		/// Equals follows the same destroyed-is-null rule as ==.
		/// </summary>
		public override bool Equals(object other) => ReferenceEquals(this, other);

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public static T Instantiate<T>(T original) where T : Object => Copy(original, null, default, default);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Copy(original, null, position, rotation);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Copy(original, parent, position, rotation);

		/// <summary>Takes effect at the end of the frame, or t seconds later.</summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (!(obj is null) && !obj.destroyed)
			{
				Runtime.doomed.Add((obj, Time.now + t));
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject o in Runtime.objects)
			{
				if (!o.destroyed && o.activeInHierarchy)
				{
					foreach (Component c in o.components)
					{
						if (c is T t)
						{
							return t;
						}
					}
				}
			}
			return null;
		}

		// Copying: every instance field is copied; objects of the copied hierarchy are mapped to
		// their copies, lists and arrays are new, [Serializable] plain objects are cloned, delegates
		// aimed inside are rebound, coroutines and [NonSerialized] fields are left out.
		static T Copy<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
		{
			if (original is null || original.destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null)
			{
				var o = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, o, map);
				return (T)o;
			}
			List<GameObject> own = Runtime.built == null ? (Runtime.built = new List<GameObject>()) : null;
			var pairs = new List<(Component, Component)>();
			GameObject copy;
			try
			{
				copy = Shell(root, null, map, pairs);
			}
			finally
			{
				if (own != null)
				{
					Runtime.built = null;
				}
			}
			foreach ((Component from, Component to) in pairs)
			{
				CopyFields(from, to, map);
			}
			copy.name = root.name + "(Clone)";
			copy.transform.Attach(parent);
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			if (own != null)
			{
				Runtime.Release(own);
			}
			return (T)map[original];
		}

		static GameObject Shell(GameObject from, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var to = new GameObject(from.name);
			to.tag = from.tag;
			to.self = from.self;
			map[from] = to;
			foreach (Component c in from.components)
			{
				Component d;
				if (c is Transform)
				{
					d = Runtime.SetTransform(to, c.GetType());
				}
				else
				{
					d = (Component)Activator.CreateInstance(c.GetType(), true);
					d.go = to;
					to.components.Add(d);
				}
				map[c] = d;
				pairs.Add((c, d));
			}
			to.transform.Attach(parent);
			foreach (Transform child in from.transform.children)
			{
				Shell(child.gameObject, to.transform, map, pairs);
			}
			return to;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Instance fields of the type and its bases, [NonSerialized] ones left out.</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
			{
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Private fields without SerializeField are copied too; Unity's
						// Instantiate copies only the fields it serializes and leaves the rest at
						// their initial values.
						if (!f.IsDefined(typeof(NonSerializedAttribute), false))
						{
							list.Add(f);
						}
					}
				}
				fieldCache[type] = fields = list.ToArray();
			}
			return fields;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				f.SetValue(to, Clone(f.GetValue(from), map));
			}
		}

		static object Clone(object v, Dictionary<object, object> map)
		{
			if (v == null)
			{
				return null;
			}
			if (map.TryGetValue(v, out object mapped))
			{
				return mapped;
			}
			Type type = v.GetType();
			switch (v)
			{
				case Object _:
				case string _:
					return v;
				case Coroutine _:
					return null;
				case Delegate d:
					Delegate result = null;
					foreach (Delegate one in d.GetInvocationList())
					{
						object target = one.Target == null ? null : map.GetValueOrDefault(one.Target);
						result = Delegate.Combine(result, target != null ? Delegate.CreateDelegate(one.GetType(), target, one.Method) : one);
					}
					return result;
				case Array a:
					Array array = Array.CreateInstance(type.GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
					{
						array.SetValue(Clone(a.GetValue(i), map), i);
					}
					return array;
				case IList l when type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>):
					var list = (IList)Activator.CreateInstance(type);
					foreach (object e in l)
					{
						list.Add(Clone(e, map));
					}
					return list;
			}
			// Reference values reaching here, dictionaries among them, end up shared with the
			// original; Unity does not serialize them, so its copy starts from the field
			// initializers.
			if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly.GetName().Name.StartsWith("System"))
			{
				return v;
			}
			object copy = RuntimeHelpers.GetUninitializedObject(type);
			map[v] = copy;
			CopyFields(v, copy, map);
			return copy;
		}
	}
}
