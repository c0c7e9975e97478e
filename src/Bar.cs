using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar drawn as the fill of the Image on its own object.
/// </summary>
public class Bar : MonoBehaviour
{
	public void Initialize()
	{
		FillAmount = 0;
	}

	public float FillAmount
	{
		set
		{
			GetComponent<Image>().fillAmount = value;
		}
	}
}
