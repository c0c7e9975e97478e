using UnityEngine;

public class Health : StatAbility
{
	public void ApplyDamage(float damage, bool hit)
	{
		this.Value -= damage;
		if (hit)
		{
			this.animal.animator.SetTrigger("hit");
		}
	}

	/// <summary>
	/// Death: every other ability of the animal is vetoed with this Health as the key.
	/// </summary>
	protected override void OnLowValue()
	{
		base.OnLowValue();
		this.animal.animator.SetBool("dead", true);
		foreach (Ability ability in this.animal.abilities)
		{
			if (ability != this)
			{
				ability.AddDeactivator(this);
			}
		}
	}
}
