// Stand-in for the Unity engine: the host's controls (Unity's player loads scenes and runs frames; here the program does).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>What Unity's player does around the scripts: scenes, frames, prefabs.</summary>
	public static class Host
	{
		/// <summary>Drops every object without messages and forgets scenes and prefabs; PlayerPrefs stay.</summary>
		public static void Reset() => Runtime.Reset();

		/// <summary>The scene's index is its place in registration order.</summary>
		public static void RegisterScene(string name, Action build) => Runtime.scenes.Add((name, build));

		/// <summary>One frame of 1/60 s times Time.timeScale.</summary>
		public static void Frame() => Runtime.Frame();

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds * 60 - 1e-4); i > 0; i--)
			{
				Runtime.Frame();
			}
		}

		/// <summary>Takes root and its hierarchy out of the scene: no messages, not found.</summary>
		public static GameObject Prefab(GameObject root)
		{
			var all = new List<GameObject>();
			Runtime.Walk(root, all);
			foreach (GameObject o in all)
			{
				if (!o.prefab && !o.destroyed)
				{
					o.prefab = true;
					Runtime.objects.Remove(o);
					Runtime.prefabs.Add(o);
					foreach (Component c in o.components)
					{
						if (c is Behaviour b)
						{
							Runtime.StopAll(b);
							b.isOn = false;
						}
					}
				}
			}
			return root;
		}

		/// <summary>Scene objects in creation order, active or not.</summary>
		public static IReadOnlyList<GameObject> Objects => Runtime.objects.ToArray();

		/// <summary>Values set by name: float, bool, or for a trigger the number of times it was set.</summary>
		public static IReadOnlyDictionary<string, object> Parameters(Animator animator) => animator.Values;
	}
}
