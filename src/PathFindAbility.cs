using UnityEngine;

public class PathFindAbility : PassiveAbility 
{
	public Transform target;
	MoveAbility moveAbility;

	public override void AbilityStart ()
	{
		base.AbilityStart ();
		moveAbility=GetAbility<MoveAbility>();
	}

	public override void Act ()
	{
		base.Act ();
		// MoveAbility reads moveDirection as the point to go to.
		if(target!=null)
		{
			moveAbility.moveDirection=target.position;
		}
	}
}
