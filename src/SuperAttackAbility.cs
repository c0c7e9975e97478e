/*
 * Runs a special attack on enemies inside a trigger collider, and is only available while the
 * basic attack is active.
 */
using UnityEngine;

public class SuperAttackAbility : ActiveAbility {

	public float enduranceCost = 25;
	public PlayerTriggerCollider triggerCollider;
	AttackAbility attackAbility;
	Endurance endurance;
	PoisonStat poisonStat;
	public GameObject blackSpot;
    private EatAbility eatAbil;

	// Use this for initialization
	public override void AbilityStart ()
	{
		base.AbilityStart ();
		attackAbility = GetAbility<AttackAbility> ();
		endurance = GetAbility<Endurance> ();
		poisonStat = GetAbility<PoisonStat> ();
        eatAbil = GetAbility<EatAbility>();
	}

	protected override void Update(){
		base.Update ();

		if (attackAbility.active) {

			// The ability activates itself while the attack ability is active and deactivates
			// itself otherwise.
			this.AddActivator (this);

		} else
			this.RemoveActivator (this);

	}

	public override void Act ()
	{

		base.Act ();
		// Nothing happens below the cost. For example, with a cost of 25, an endurance of 30 drops
		// to 5.
		if (endurance.Value >= enduranceCost) {

			endurance.Value -= enduranceCost;
			buttonCoolDown.SetTimer (10);
			animal.animator.SetTrigger ("specialAttack");
			// Each use also cuts the poison stat to 80% of its value.
			poisonStat.Value *= 0.8f;
			GameObject blackSpotInst = Instantiate (blackSpot);
			blackSpotInst.transform.position = transform.position;
			Destroy (blackSpotInst, 1);

			foreach (GameObject collidedObject in triggerCollider.collidedObjects) {
				// A destroyed object is skipped, so later targets are still hit.
				if (collidedObject == null) {
                    continue;
                    
                }
				Animal ani = collidedObject.GetComponent<Animal>();
                // Only animals on a different side are hit.
                if (ani != null && ani.side != this.animal.side)

                {
                                        
                    Health healthStat = ani.GetAbility<Health>();

                    if (healthStat != null)
                    {

                        // Damage grows with level: 25 at level 0 and 45 at level 2. The target is
                        // then turned around.
                        healthStat.ApplyDamage(25 + level * 10, true);
						ani.transform.Rotate (0, 180, 0);
						Bot.back = true;
						if (playerAbility)
							attackAbility.ShowEnemyHealth (healthStat.Value/healthStat.maxValue);
                    }

                }
            }
        }
    }
}
