using UnityEngine;

public class Satiety : StatAbility {

	Health health;
	public float lowingSpeed = 0.5f;
	public float damageSpeed = 1;
	// Use this for initialization
	public override void AbilityStart ()
	{
		base.AbilityStart ();
		health = GetAbility<Health> ();

	}

	public override void Act ()
	{
		base.Act ();
		Value -= lowingSpeed * refreshTime;
		// Health takes damage only while Value equals exactly 0, at damageSpeed * refreshTime per
		// tick.
		if (Value == 0) {

			health.ApplyDamage (damageSpeed * refreshTime, false);
				
		}

	}

	/// <summary>
	/// Below lowValue the animal collapses: every other ability is deactivated by this stat.
	/// </summary>
	protected override void OnLowValue ()
	{
		animal.animator.SetBool ("dead", true);
		foreach (Ability aby in animal.abilities) {
			if (aby != this)
				aby.AddDeactivator (this);
		}
	}

	/// <summary>
	/// Revives the animal: lifts this stat's deactivation from every ability and refills to
	/// maxValue.
	/// </summary>
	public void Ressur(){
		animal.animator.SetBool ("dead", false);
		animal.animator.SetTrigger ("die");
		foreach (Ability aby in animal.abilities) {

			aby.RemoveDeactivator (this);
		
		}
		Value = maxValue;
	}
}
