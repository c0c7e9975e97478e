using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the objects inside its trigger and reports each arrival and departure to the registered
/// abilities.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{
	public List<Ability> itemCheckers = new List<Ability>();
	public List<GameObject> collidedObjects = new List<GameObject>();

	void OnTriggerEnter(Collider other)
	{
		collidedObjects.Add(other.gameObject);
		foreach (Ability checker in itemCheckers)
		{
			checker.CheckItem(other.gameObject);
		}
	}

	void OnTriggerExit(Collider other)
	{
		collidedObjects.Remove(other.gameObject);
		foreach (Ability checker in itemCheckers)
		{
			checker.UncheckItem(other.gameObject);
		}
	}
}
