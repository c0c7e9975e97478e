/*
 * Holds a stat clamped between 0 and maxValue. It calls OnLowValue or OnNormalValue when a new
 * value crosses lowValue, and mirrors the filled fraction into statBar for the player. While
 * inMenu, assignments through Value are ignored.
 */
using UnityEngine;

public class StatAbility : PassiveAbility
{
	public StatBar statBar;

	public int[] perLevelStats;

	[SerializeField]
	private float value;

	public float lowValue = 0.25f;

	public float maxValue = 100f;

	public float Value
	{
		get
		{
			return this.value;
		}
		set
		{
			if (!this.inMenu)
			{
				// Compares against the old value before assigning: with lowValue 0.25, going from
				// 0.3 to 0.2 calls OnLowValue once.
				if (value < this.lowValue && this.value >= this.lowValue)
				{
					this.OnLowValue();
				}
				else if (value > this.lowValue && this.value <= this.lowValue)
				{
					this.OnNormalValue();
				}
				// Clamps: with maxValue 100, setting 150 stores 100 and setting -5 stores 0.
				if (value <= this.maxValue)
				{
					if (value > 0f)
					{
						this.value = value;
					}
					else
					{
						this.value = 0f;
					}
				}
				else
				{
					this.value = this.maxValue;
				}
				if (this.playerAbility)
				{
					this.statBar.FillAmount = this.value / this.maxValue;
				}
			}
		}
	}

	public override void AbilityAwake()
	{
		// Assigned directly so no low/normal hook fires during Awake.
		this.value = this.maxValue;
		base.AbilityAwake();
	}

	public override void AbilityStart()
	{
		base.AbilityStart();
		this.Value = this.maxValue;
	}

	protected virtual void OnLowValue()
	{
	}

	protected virtual void OnNormalValue()
	{
	}

	public override void UpdateLevel()
	{
		base.UpdateLevel();
		// Only the cap changes here; the current value is not re-clamped until the next
		// assignment.
		this.maxValue = this.perLevelStats[this.level];
	}

	public void UpdateToMaxValue()
	{
		this.Value = this.maxValue;
	}
}
