// Stand-in for the Unity engine: the UI components the game touches.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>Listeners aimed at objects of a copied hierarchy are rebound to the copies on Instantiate.</summary>
		[Serializable]
		public class ButtonClickedEvent
		{
			List<Action> listeners = new List<Action>();

			public void AddListener(Action call) => listeners.Add(call);

			public void Invoke()
			{
				foreach (Action call in listeners.ToArray())
				{
					call();
				}
			}
		}
	}

	public class Image : MonoBehaviour
	{
		float fill = 1;

		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);

		public float fillAmount
		{
			get => fill;
			set => fill = Mathf.Clamp01(value);
		}
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Outline : MonoBehaviour
	{
	}
}
