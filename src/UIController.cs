using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIController : MonoBehaviour {

	private static UIController instance;

	public static UIController Instance {

		get{

			if(instance == null){
				instance = FindObjectOfType<UIController> ();
			}

			return instance;
		}
	}

	private Coroutine fade;

	/// <summary>
	/// Fades the Image on this object from its current colour to color; a new fade replaces a
	/// running one.
	/// </summary>
	public void FadeTo (Color color, float seconds) {

		if (fade != null)
			StopCoroutine (fade);
		fade = StartCoroutine (Fade (color, seconds));
	}

	private IEnumerator Fade (Color color, float seconds) {

		Image image = GetComponent<Image> ();
		Color from = image.color;
		float start = Time.time;

		while (Time.time < start + seconds) {
			image.color = Color.Lerp (from, color, (Time.time - start) / seconds);
			yield return null;
		}

		image.color = color;
		fade = null;
	}
}
