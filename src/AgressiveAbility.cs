using UnityEngine;

public class AgressiveAbility : PassiveAbility 
{
	PathFindAbility pathFindAbility;

	public override void AbilityStart ()
	{
		base.AbilityStart ();
		pathFindAbility=GetAbility<PathFindAbility>();
	}

	public override void Act ()
	{
		base.Act ();
		// Runs only while active, so a vetoed (neutral) animal keeps its own target.
		pathFindAbility.target=Player.Instance.transform;
	}
}
