// Stand-in for the Unity engine: game objects and their components.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab;
		[NonSerialized] internal bool pending;
		[NonSerialized] internal bool dying;
		internal bool self = true;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { go = this });
			Runtime.Register(this);
		}

		public Transform transform => (Transform)components[0];

		/// <summary>
		/// Any string is taken as a tag here; Unity throws when a tag is set that its tag manager
		/// does not define.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeSelf => self;

		public bool activeInHierarchy => self && (transform.p == null || transform.p.gameObject.activeInHierarchy);

		/// <summary>In the scene, built and not on its way out: it may get messages.</summary>
		internal bool Ready => !destroyed && !dying && !prefab && !pending;

		public void SetActive(bool value)
		{
			if (self != value)
			{
				self = value;
				Runtime.Sync(this);
			}
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive, true);
			return list.Count > 0 ? list[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive, false);
			return list.ToArray();
		}

		/// <summary>Depth first, the object itself first.</summary>
		void Collect<T>(List<T> into, bool includeInactive, bool one)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components)
			{
				if (c is T t)
				{
					into.Add(t);
					if (one)
					{
						return;
					}
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Collect(into, includeInactive, one);
				if (one && into.Count > 0)
				{
					return;
				}
			}
		}

		public T AddComponent<T>() where T : Component => (T)Runtime.Add(this, typeof(T));

		public static GameObject Find(string name)
		{
			foreach (GameObject o in Runtime.objects)
			{
				// Only an exact name match counts here; Unity's Find also takes a slash-separated
				// hierarchy path.
				if (o.name == name && !o.destroyed && o.activeInHierarchy)
				{
					return o;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;

		public override string name
		{
			get => go.name;
			set => go.name = value;
		}

		public string tag
		{
			get => go.tag;
			set => go.tag = value;
		}

		public bool CompareTag(string tag) => go.CompareTag(tag);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool on = true;
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		/// <summary>OnEnable sent and no OnDisable since.</summary>
		[NonSerialized] internal bool isOn;

		public bool enabled
		{
			get => on;
			set
			{
				if (on != value)
				{
					on = value;
					Runtime.Refresh(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal List<Coroutine> routines;

		public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartRoutine(this, routine);

		public void StopCoroutine(Coroutine routine) => Runtime.StopRoutine(routine);
	}
}
