/*
 * CheckItem, run by the trigger collider on each arrival, queues an eligible animal as an
 * activator, and UncheckItem drops it again on departure. Act binds each queued animal to this
 * one, lists it, raises alliesCount, saves the count and empties the queue. Outside the menu,
 * AbilityStart respawns the saved count as random ally prefabs, each up to 2 units off in x and z.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Recruits "ally"-tagged animals in reach. Recruited allies are counted in PlayerPrefs and come
/// back beside the player when a game scene starts.
/// </summary>
public class GetAllysAbility : ActiveAbility {

	public PlayerTriggerCollider triggerCollider;
	public List<AllyAbility> allies = new List<AllyAbility> ();
	public int alliesCount;

	public override void AbilityStart ()
	{
		base.AbilityStart ();
		// Without this registration the collider never passes arrivals to CheckItem.
		if (triggerCollider != null)
			triggerCollider.itemCheckers.Add (this);

		// Registration above still runs in the menu; only the respawn of saved allies is skipped.
		if (inMenu)
			return;

		alliesCount = PlayerPrefs.GetInt ("alliesCount");
		for (int i = 0; i < alliesCount; i++) {

			GameObject ally = Instantiate (GamePrefabs.Instance.allys.RandomItem (), animal.transform.position.RandomizeXZ (2), Quaternion.identity);
			AllyAbility allyAbility = ally.GetComponent<Animal> ().GetAbility<AllyAbility> ();
			allyAbility.SetAlly (animal);
			allies.Add (allyAbility);
		}
	}

	public override void Act ()
	{
		base.Act ();
		foreach (Object activator in activators) {

			AllyAbility ally = (activator as Animal).GetAbility<AllyAbility> ();
			ally.SetAlly (animal);
			allies.Add (ally);
			alliesCount++;
		}
		PlayerPrefs.SetInt ("alliesCount", alliesCount);
		ClearActivators ();
	}

	public override bool CheckItem (GameObject item)
	{
		if (item.CompareTag ("ally")) {

			Animal other = item.GetComponent<Animal> ();
			if (other != null) {

				AllyAbility ally = other.GetAbility<AllyAbility> ();
				// Young (with a ChildAbility) are never recruited.
				if (ally != null && other.GetAbility<ChildAbility> () == null && !allies.Contains (ally)) {

					AddActivator (other);
					return true;
				}
			}
		}
		return false;
	}

	public override void UncheckItem (GameObject item)
	{
		Animal other = item.GetComponent<Animal> ();
		if (other != null)
			RemoveActivator (other);
		base.UncheckItem (item);
	}
}
