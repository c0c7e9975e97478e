using UnityEngine;


public class NeutralAbility : PassiveAbility 
{
	Health health;
	PeacefulAbility peacefulAbility;
	AgressiveAbility agressiveAbility;

	#region Public Run Ability Virtual Methods

	public override void AbilityStart ()
	{
		base.AbilityStart ();

		//Getting Ability Components
		health= GetAbility<Health>();
		peacefulAbility=GetAbility<PeacefulAbility>();
		agressiveAbility=GetAbility<AgressiveAbility>();

		//Pre Deactivating the Agressive Ability
		agressiveAbility.AddDeactivator(this);
	}

	public override void Act ()
	{
		base.Act ();

		//Deactivating the peaceful Ability and activating the agressive one if the hp has been changed
		if(health.Value<health.maxValue)
		{
			peacefulAbility.AddDeactivator(this);
			agressiveAbility.RemoveDeactivator(this);
			// The ability deactivates itself after switching, so the check stops running once
			// aggression is on.
			AddDeactivator(this);
		}
	}

	#endregion


}
