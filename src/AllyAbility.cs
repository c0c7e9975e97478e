using UnityEngine;

public class AllyAbility : PassiveAbility 
{
	/// <summary>
	/// Joins the leader's side and follows it. Usable before this ability has started.
	/// </summary>
	public void SetAlly(Animal leader)
	{
		animal.side=leader.side;
		PathFindAbility pathFindAbility=GetAbility<PathFindAbility>();
		if(pathFindAbility!=null)
		{
			pathFindAbility.target=leader.transform;
		}
	}
}
