/*
 * Registers with the player's trigger in AbilityStart and keeps animals of other sides inside it
 * as activators; Act damages the first one's Health.
 */
using UnityEngine;

/// <summary>
/// Active while an animal of another side is inside the trigger; Act hits the first one.
/// </summary>
public class AttackAbility : ActiveAbility {

	public PlayerTriggerCollider triggerCollider;
	public float damage = 10;
	public StatBar enemyHealthBar;

	public override void AbilityStart ()
	{
		base.AbilityStart ();
		if (triggerCollider != null)
			triggerCollider.itemCheckers.Add (this);
	}

	public override void Act ()
	{
		base.Act ();
		if (activators.Count == 0)
			return;

		Animal enemy = activators [0] as Animal;
		Health health = enemy.GetAbility<Health> ();
		if (health != null) {

			health.ApplyDamage (damage, true);
			if (playerAbility)
				ShowEnemyHealth (health.Value / health.maxValue);
		}
	}

	public override bool CheckItem (GameObject item)
	{
		Animal other = item.GetComponent<Animal> ();
		// Only animals on another side count, so animals on this animal's own side never become
		// targets.
		if (other != null && other.side != animal.side) {

			AddActivator (other);
			return true;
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

	public void ShowEnemyHealth (float fill)
	{
		if (enemyHealthBar != null) {

			enemyHealthBar.gameObject.SetActive (true);
			enemyHealthBar.FillAmount = fill;
		}
	}
}
