// Stand-in for the Unity engine: time, levels, PlayerPrefs, logging, physics, animation, audio, assets and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static double fixedNow;

		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			int index = Runtime.scenes.FindIndex(s => s.name == name);
			if (index < 0)
			{
				// An unregistered scene throws here; Unity instead logs an error that the scene is
				// not in the build settings.
				throw new ArgumentException("Scene '" + name + "' is not registered.");
			}
			Runtime.pendingLoad = index;
		}
	}

	/// <summary>Kept in a text file (env PLAYERPREFS, else playerprefs.txt) as JSON: read on first use, written on each change.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedPath;

		public static int GetInt(string key, int defaultValue = 0) => Values.ints.TryGetValue(key, out int v) ? v : defaultValue;

		public static string GetString(string key, string defaultValue = "") => Values.strings.TryGetValue(key, out string v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			Values.ints[key] = value;
			// Every change is written to the file at once here; Unity keeps changes in memory
			// until PlayerPrefs.Save or the application quits.
			Save();
		}

		public static void SetString(string key, string value)
		{
			Values.strings[key] = value ?? "";
			Save();
		}

		public static void DeleteAll()
		{
			Values.ints.Clear();
			Values.strings.Clear();
			Save();
		}

		/// <summary>Loads the file again when the path changed since the last use.</summary>
		static Store Values
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
				path = string.IsNullOrEmpty(path) ? "playerprefs.txt" : path;
				if (path != loadedPath)
				{
					loadedPath = path;
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
				}
				return store;
			}
		}

		static void Save() => File.WriteAllText(loadedPath, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("log: " + message);
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
		public bool enabled { get; set; } = true;
		internal virtual float Radius => 0;
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		internal override float Radius => radius;
	}

	/// <summary>Holds a velocity; nothing is simulated.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
	}

	public struct Ray
	{
		internal Vector3 origin;
		internal Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>The nearest non-trigger sphere the ray enters within maxDistance; spheres around its origin are skipped.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			bool found = false;
			// Triggers are always skipped here; Unity's Raycast hits triggers by default, as
			// Physics.queriesHitTriggers sets.
			foreach (Collider c in Runtime.Live<Collider>(k => k.enabled && !k.isTrigger))
			{
				Vector3 oc = c.transform.position - ray.origin;
				float along = Vector3.Dot(oc, ray.direction);
				float r2 = c.Radius * c.Radius;
				float off = oc.sqrMagnitude - along * along;
				float t = along - MathF.Sqrt(Math.Max(0, r2 - off));
				if (off <= r2 && oc.sqrMagnitude > r2 && t >= 0 && t <= maxDistance && (!found || t < hitInfo.distance))
				{
					found = true;
					hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t, distance = t };
				}
			}
			return found;
		}
	}

	/// <summary>Keeps parameter values by name so the host can show them.</summary>
	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, object> values;

		internal Dictionary<string, object> Values => values ??= new Dictionary<string, object>();

		public void SetFloat(string name, float value) => Values[name] = value;
		public float GetFloat(string name) => Values.TryGetValue(name, out object v) && v is float f ? f : 0;
		public void SetBool(string name, bool value) => Values[name] = value;
		public bool GetBool(string name) => Values.TryGetValue(name, out object v) && v is bool b && b;
		/// <summary>
		/// Any name is taken and each call adds one to a count; Unity warns about a parameter its
		/// controller lacks and keeps a trigger set until a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) => Values[name] = (Values.TryGetValue(name, out object v) && v is int n ? n : 0) + 1;
	}

	/// <summary>Nothing is heard; isPlaying is on from PlayOneShot until Stop.</summary>
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip != null)
			{
				// In Unity isPlaying also goes off when the clip ends.
				isPlaying = true;
			}
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class TooltipAttribute : PropertyAttribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
