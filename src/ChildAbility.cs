using UnityEngine;

/// <summary>
/// A young one. It starves starveTime seconds after childsBirthTime (restamped when fed); while it
/// is listed its veto keeps the parent from breeding again. Switched off means grown.
/// </summary>
public class ChildAbility : PassiveAbility 
{
	public Transform home;
	public Animal parentFemale;
	public MakeChildAbility parent;
	public float childsBirthTime;
	public float starveTime = 60;

	public override void AbilityStart ()
	{
		base.AbilityStart ();
		childsBirthTime=Time.time;
	}

	public override void Act ()
	{
		base.Act ();
		if(parent==null)
		{
			return;
		}

		float timeLeft=starveTime-(Time.time-childsBirthTime);
		parent.childsTimerBar.FillAmount=timeLeft>0 ? timeLeft/starveTime : 0;
		if(timeLeft<=0)
		{
			// AllDie kills every young, which vetoes their ChildAbility and so ends these ticks.
			parent.AllDie();
		}
	}

	public void GrowUp()
	{
		if(parent!=null)
		{
			parent.RemoveDeactivator(this);
		}
		animal.transform.localScale=Vector3.one;
		gameObject.SetActive(false);
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		if(parent!=null)
		{
			parent.RemoveDeactivator(this);
		}
	}
}
