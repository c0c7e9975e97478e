// Stand-in for the Unity engine: the loop behind the host (scenes, frames, messages, coroutines, triggers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal long frame;
		internal long step;
		internal double until;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate
	{
	}

	internal static class Runtime
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> prefabs = new List<GameObject>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();
		/// <summary>Objects made while a scene is built or a copy is made; they wake together.</summary>
		internal static List<GameObject> built;
		internal static int pendingLoad = -1;
		static long frame;
		static long steps;
		const double Epsilon = 1e-5;

		internal static void Reset()
		{
			foreach (GameObject o in objects.Concat(prefabs).ToArray())
			{
				Kill(o, false);
			}
			scenes.Clear();
			doomed.Clear();
			routines.Clear();
			touching.Clear();
			built = null;
			pendingLoad = -1;
			Application.loadedLevel = -1;
			Time.now = Time.fixedNow = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			frame = steps = 0;
			// The generator restarts from seed 1 on every reset here, unlike Unity, which seeds
			// Random differently each run, so random rolls repeat from test to test.
			Random.rng = new System.Random(1);
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (built != null)
			{
				go.pending = true;
				built.Add(go);
			}
		}

		/// <summary>Wakes a finished batch: roots in creation order, each parent before its children.</summary>
		internal static void Release(List<GameObject> batch)
		{
			var set = new HashSet<GameObject>(batch);
			foreach (GameObject o in batch)
			{
				o.pending = false;
			}
			foreach (GameObject o in batch)
			{
				if (!o.destroyed && (o.transform.p == null || !set.Contains(o.transform.p.gameObject)))
				{
					Sync(o);
				}
			}
		}

		internal static Component Add(GameObject go, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return SetTransform(go, type);
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			// Unity's serializer leaves an empty list in a serialized list field.
			foreach (FieldInfo f in Object.Fields(type))
			{
				bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
				if (serialized && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
				{
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
			if (c is Behaviour b && go.Ready && go.activeInHierarchy)
			{
				Wake(b);
			}
			return c;
		}

		/// <summary>Puts a Transform of the given type in place of the object's own, keeping its values.</summary>
		internal static Transform SetTransform(GameObject go, Type type)
		{
			Transform old = go.transform;
			if (old.GetType() == type)
			{
				return old;
			}
			var t = (Transform)Activator.CreateInstance(type, true);
			t.go = go;
			t.lp = old.lp;
			t.lr = old.lr;
			t.ls = old.ls;
			t.p = old.p;
			t.children = old.children;
			foreach (Transform child in t.children)
			{
				child.p = t;
			}
			if (t.p != null)
			{
				t.p.children[t.p.children.IndexOf(old)] = t;
			}
			go.components[0] = t;
			old.destroyed = true;
			return t;
		}

		internal static void Walk(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children)
			{
				Walk(child.gameObject, into);
			}
		}

		// Messages

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The most derived method of that name, any access level.</summary>
		static MethodInfo Message(Type type, string name, int argc)
		{
			if (messages.TryGetValue((type, name), out MethodInfo m))
			{
				return m;
			}
			for (Type t = type; m == null && t != typeof(Behaviour); t = t.BaseType)
			{
				foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (c.Name == name && c.GetParameters().Length == argc)
					{
						m = c;
						break;
					}
				}
			}
			return messages[(type, name)] = m;
		}

		static void Send(Behaviour b, string name, object arg = null)
		{
			MethodInfo m = Message(b.GetType(), name, arg == null ? 0 : 1);
			if (m != null)
			{
				// An exception thrown inside a message goes straight to the caller here, unlike
				// Unity, which logs it and carries on with the other scripts and the frame.
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
			}
		}

		/// <summary>Brings the behaviours of go and its children in line with activeInHierarchy.</summary>
		internal static void Sync(GameObject go)
		{
			bool on = go.Ready && go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour b && !b.destroyed)
				{
					if (!on)
					{
						StopAll(b);
					}
					if (go.Ready && go.activeInHierarchy)
					{
						Wake(b);
					}
					else
					{
						Refresh(b);
					}
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
			{
				Sync(t.gameObject);
			}
		}

		static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			Refresh(b);
		}

		/// <summary>Sends OnEnable or OnDisable when the behaviour's state changed.</summary>
		internal static void Refresh(Behaviour b)
		{
			GameObject go = b.gameObject;
			bool want = b.awoken && b.enabled && !b.destroyed && go.Ready && go.activeInHierarchy;
			if (want != b.isOn)
			{
				b.isOn = want;
				Send(b, want ? "OnEnable" : "OnDisable");
			}
		}

		/// <summary>Components of type T on scene objects active in the hierarchy, in creation order.</summary>
		internal static List<T> Live<T>(Func<T, bool> keep)
		{
			var list = new List<T>();
			foreach (GameObject o in objects)
			{
				if (o.Ready && o.activeInHierarchy)
				{
					foreach (Component c in o.components)
					{
						if (c is T t && keep(t))
						{
							list.Add(t);
						}
					}
				}
			}
			return list;
		}

		static void Tick(Behaviour b, string name)
		{
			if (b.isOn && !b.started)
			{
				b.started = true;
				Send(b, "Start");
			}
			if (b.isOn && name != null)
			{
				Send(b, name);
			}
		}

		// Frames

		internal static void Frame()
		{
			frame++;
			// Every frame lasts exactly 1/60 s times timeScale here, unlike Unity, where deltaTime
			// is the measured length of the last frame. With timeScale 1, ten frames advance
			// Time.now by about 0.167 s.
			float dt = 1f / 60 * Time.timeScale;
			Time.deltaTime = dt;
			Time.now += dt;
			foreach (Behaviour b in Live<Behaviour>(x => x.isOn))
			{
				Tick(b, null);
			}
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + Epsilon && Time.fixedDeltaTime > 0)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				steps++;
				foreach (Behaviour b in Live<Behaviour>(x => x.isOn))
				{
					Tick(b, "FixedUpdate");
				}
				Triggers();
				Resume(true);
				Time.deltaTime = dt;
			}
			foreach (Behaviour b in Live<Behaviour>(x => x.isOn))
			{
				Tick(b, "Update");
			}
			Resume(false);
			for (int i = 0; i < doomed.Count; i++)
			{
				if (doomed[i].due <= Time.now + Epsilon)
				{
					Object o = doomed[i].obj;
					doomed.RemoveAt(i--);
					Kill(o);
				}
			}
			if (pendingLoad >= 0)
			{
				Load();
			}
		}

		static void Load()
		{
			int index = pendingLoad;
			pendingLoad = -1;
			var batch = new List<GameObject>();
			try
			{
				foreach (GameObject o in objects.ToArray())
				{
					if (!o.destroyed && o.transform.p == null)
					{
						Kill(o);
					}
				}
			}
			finally
			{
				touching.Clear();
				Application.loadedLevel = index;
				built = batch;
				try
				{
					scenes[index].build();
				}
				finally
				{
					built = null;
				}
				Release(batch);
			}
		}

		// Destroying

		internal static void Kill(Object obj, bool messages = true)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				if (go.dying)
				{
					return;
				}
				var all = new List<GameObject>();
				Walk(go, all);
				foreach (GameObject o in all)
				{
					o.dying = true;
				}
				try
				{
					if (messages)
					{
						Farewell(all);
					}
				}
				finally
				{
					foreach (GameObject o in all)
					{
						foreach (Component c in o.components)
						{
							c.destroyed = true;
							if (c is Behaviour b)
							{
								StopAll(b);
							}
						}
						o.destroyed = true;
						(o.prefab ? prefabs : objects).Remove(o);
					}
					go.transform.Attach(null);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is Behaviour b)
				{
					StopAll(b);
					if (b.isOn)
					{
						b.isOn = false;
						Send(b, "OnDisable");
					}
					if (b.awoken)
					{
						Send(b, "OnDestroy");
					}
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else if (!(obj is Component))
			{
				obj.destroyed = true;
			}
		}

		/// <summary>OnDisable to the behaviours that were on, then OnDestroy to those that woke.</summary>
		static void Farewell(List<GameObject> all)
		{
			foreach (GameObject o in all)
			{
				foreach (Component c in o.components.ToArray())
				{
					if (c is Behaviour b)
					{
						StopAll(b);
						Refresh(b);
					}
				}
			}
			foreach (GameObject o in all)
			{
				foreach (Component c in o.components.ToArray())
				{
					if (c is Behaviour b && b.awoken)
					{
						Send(b, "OnDestroy");
					}
				}
			}
		}

		// Coroutines

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				throw new ArgumentNullException(nameof(routine));
			}
			if (!owner.gameObject.Ready || !owner.gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			(owner.routines ??= new List<Coroutine>()).Add(c);
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutine(Coroutine c)
		{
			if (c != null && !c.done)
			{
				c.done = true;
				c.owner.routines.Remove(c);
			}
		}

		internal static void StopAll(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.routines != null)
			{
				foreach (Coroutine c in mb.routines)
				{
					c.done = true;
				}
				mb.routines.Clear();
			}
		}

		/// <summary>Runs the routine up to its next wait; a yielded IEnumerator runs to its end first.</summary>
		static void Step(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch
				{
					StopRoutine(c);
					// A coroutine that throws is stopped here and its exception reaches whatever
					// stepped it, unlike Unity, which stops the coroutine and only logs the error.
					throw;
				}
				if (c.done)
				{
					return;
				}
				if (!more)
				{
					c.stack.Pop();
				}
				else if (e.Current is IEnumerator inner)
				{
					c.stack.Push(inner);
				}
				else
				{
					c.wait = e.Current;
					c.frame = frame;
					c.step = steps;
					c.until = Time.now + (e.Current is WaitForSeconds w ? w.seconds : 0);
					return;
				}
			}
			StopRoutine(c);
		}

		static void Resume(bool fixedStep)
		{
			routines.RemoveAll(r => r.done);
			foreach (Coroutine c in routines.ToArray())
			{
				bool ready;
				if (c.wait is WaitForFixedUpdate)
				{
					ready = fixedStep && c.step < steps;
				}
				else
				{
					ready = !fixedStep && c.frame < frame && Time.now >= c.until - Epsilon;
				}
				if (ready && !c.done)
				{
					Step(c);
				}
			}
		}

		// Triggers

		/// <summary>Sends enter and exit for pairs with a trigger whose spheres start or stop overlapping.</summary>
		static void Triggers()
		{
			List<Collider> all = Live<Collider>(x => x.enabled);
			var positions = new Vector3[all.Count];
			var bodies = new Rigidbody[all.Count];
			for (int i = 0; i < all.Count; i++)
			{
				positions[i] = all[i].transform.position;
				for (Transform t = all[i].transform; t != null && bodies[i] == null; t = t.p)
				{
					bodies[i] = t.gameObject.GetComponent<Rigidbody>();
				}
			}
			var now = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i];
					Collider b = all[j];
					float r = a.Radius + b.Radius;
					// Colliders of one object, or of one Rigidbody, do not meet.
					bool together = a.go == b.go || (bodies[i] != null && bodies[i] == bodies[j]);
					// Two enabled colliders meet here when either one is a trigger and spheres of
					// their radii overlap, with no Rigidbody needed. Unity tests the real collider
					// shapes and sends trigger messages only when one of the pair has a Rigidbody.
					if ((a.isTrigger || b.isTrigger) && !together && (positions[i] - positions[j]).sqrMagnitude < r * r)
					{
						now.Add((a, b));
					}
				}
			}
			var before = new HashSet<(Collider, Collider)>(touching);
			var after = new HashSet<(Collider, Collider)>(now);
			List<(Collider, Collider)> old = touching;
			touching = now;
			foreach ((Collider a, Collider b) in old)
			{
				if (!after.Contains((a, b)) && !a.destroyed && !b.destroyed && !a.go.destroyed && !b.go.destroyed)
				{
					Tell(a.go, "OnTriggerExit", b);
					Tell(b.go, "OnTriggerExit", a);
				}
			}
			foreach ((Collider a, Collider b) in now)
			{
				if (!before.Contains((a, b)))
				{
					Tell(a.go, "OnTriggerEnter", b);
					Tell(b.go, "OnTriggerEnter", a);
				}
			}
		}

		static void Tell(GameObject go, string name, Collider other)
		{
			if (go.Ready && go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					// Only enabled behaviours hear trigger messages here, unlike Unity, which also
					// sends them to disabled MonoBehaviours.
					if (c is Behaviour b && b.isOn)
					{
						Send(b, name, other);
					}
				}
			}
		}
	}
}
