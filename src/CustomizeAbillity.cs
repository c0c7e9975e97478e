/*
 * Picks a customization index and applies it through the overridable Set hook, which does nothing
 * here.
 */
using UnityEngine;


public class CustomizeAbillity : Ability 
{
	public int totalObjects;

	[Header("Customize")]
	public int selected=-1;


	#region public run on ability virtual methods
	public override void AbilityStart ()
	{
		base.AbilityStart ();

		if(selected<0 && !playerAbility)
		{
			// Integer Random.Range excludes the maximum, so totalObjects 4 yields 0 to 3.
			selected=Random.Range(0,totalObjects);
		}
		SetCustom(selected);
	}
	#endregion

	#region Public Methods
	public void SetCustom(int set)
	{
		selected=set;
		Set();
	}

	public void SetCustom()
	{
		Set();
	}

	#endregion

	#region Virtual protected Methods
	protected virtual void Set()
	{
	}
	#endregion






}
