using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Cooldown overlay on a button: the button is locked while its Image fill shows the time left.
/// </summary>
public class btnCd : MonoBehaviour
{
	public float CD_multiplier = 1;

	private Coroutine timer;

	public void SetTimer(float seconds)
	{
		if (timer != null)
		{
			StopCoroutine(timer);
		}
		timer = StartCoroutine(Timer(seconds * CD_multiplier));
	}

	private IEnumerator Timer(float duration)
	{
		Button button = transform.parent.GetComponent<Button>();
		Image image = GetComponent<Image>();
		button.interactable = false;
		float end = Time.time + duration;
		while (Time.time < end)
		{
			image.fillAmount = (end - Time.time) / duration;
			yield return null;
		}
		image.fillAmount = 0;
		button.interactable = true;
		timer = null;
	}
}
