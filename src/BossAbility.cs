/*
 * On start, records the spawn position in a new marker object under the map-marks container and
 * caches the aggressive and path-finding abilities.
 */
using UnityEngine;

public class BossAbility : PassiveAbility 
{
	Transform startPos;
	AgressiveAbility agressiveAbility;
	PathFindAbility pathFindAbility;

	public override void AbilityStart ()
	{
		base.AbilityStart ();

		startPos= new GameObject("BossStartPos").transform;
		startPos.position=transform.position;
		startPos.parent= LANRIDOR.GameManager.Instance.mapMarksContainer; 

		//Get Components
		agressiveAbility=GetAbility<AgressiveAbility>();
		pathFindAbility=GetAbility<PathFindAbility>();
	}
}
