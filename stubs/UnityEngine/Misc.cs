// Stand-in for the Unity engine: time, levels, PlayerPrefs, logging, physics, animation, audio, assets and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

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
				throw new ArgumentException("Scene '" + name + "' is not registered.");
			}
			Runtime.pendingLoad = index;
		}
	}

	/// <summary>Kept in a text file (env PLAYERPREFS, else playerprefs.txt): read on first use, written on each change.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedPath;

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static void SetInt(string key, int value) => Set(key, value);

		public static void SetString(string key, string value) => Set(key, value ?? "");

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		/// <summary>Loads the file again when the path changed since the last use.</summary>
		static Dictionary<string, object> Values
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
				path = string.IsNullOrEmpty(path) ? "playerprefs.txt" : path;
				if (path != loadedPath)
				{
					loadedPath = path;
					values.Clear();
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3 && (parts[0] == "i" || parts[0] == "s"))
							{
								string value = Unescape(parts[2]);
								values[Unescape(parts[1])] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : value;
							}
						}
					}
				}
				return values;
			}
		}

		static void Save()
		{
			var text = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string value = kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
				text.Append(kv.Value is int ? "i\t" : "s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(loadedPath, text.ToString(), new UTF8Encoding(false));
		}

		/// <summary>Backslash, control, line-breaking and surrogate characters become \uXXXX, so one entry stays one line.</summary>
		static string Escape(string s)
		{
			var b = new StringBuilder();
			foreach (char c in s)
			{
				if (c == '\\' || c < ' ' || (c >= 0x7f && c <= 0x9f) || char.IsSurrogate(c) || c == '\u2028' || c == '\u2029' || c == '\ufeff')
				{
					b.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else
				{
					b.Append(c);
				}
			}
			return b.ToString();
		}

		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 5 < s.Length && s[i + 1] == 'u')
				{
					b.Append((char)int.Parse(s.Substring(i + 2, 4), NumberStyles.HexNumber));
					i += 5;
				}
				else
				{
					b.Append(s[i]);
				}
			}
			return b.ToString();
		}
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
