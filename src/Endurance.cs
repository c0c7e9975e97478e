/*
 * A StatAbility whose Change adds amount to Value; a negative amount lowers it.
 */
using UnityEngine;

public class Endurance : StatAbility
{
	public void Change(float amount)
	{
		this.Value += amount;
	}
}
