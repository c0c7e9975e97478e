/*
 * A food size, a switch for the collider's trigger flag, and a lookup.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
	public float size = 1;

	public void SetTrigger(bool on)
	{
		GetComponent<Collider>().isTrigger = on;
	}

	public static Food Check(GameObject item)
	{
		return item.GetComponent<Food>();
	}
}
