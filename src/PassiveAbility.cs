/*
 * Calls Act repeatedly from a coroutine picked by type when the component is enabled: every frame,
 * every physics step, or every refreshTime seconds; None starts nothing. Disabling stops that
 * coroutine. Before each Act, any pending delay is waited out through Delay.
 */
using System.Collections;
using UnityEngine;

public class PassiveAbility : Ability
{
	public PassiveAbility.RefreshType type;

	public float refreshTime;

	public float delay;

	private Coroutine mainCoroutine;

	private IEnumerator Delay()
	{
		if (this.delay > 0f)
		{
			// Only the captured amount is subtracted after waiting, so delay added during the wait
			// remains: delay 2 raised to 3 mid-wait leaves 1 for the next pass.
			float tempDelay = this.delay;
			yield return new WaitForSeconds(tempDelay);
			this.delay -= tempDelay;
		}
		else if (this.delay < 0f)
		{
			this.delay = 0f;
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (this.mainCoroutine != null)
		{
			base.StopCoroutine(this.mainCoroutine);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		switch (this.type)
		{
			case PassiveAbility.RefreshType.Update:
			{
				this.mainCoroutine = base.StartCoroutine(this.UpdateCoroutine());
				break;
			}
			case PassiveAbility.RefreshType.FixedUpdate:
			{
				this.mainCoroutine = base.StartCoroutine(this.FixedUpdateCoroutine());
				break;
			}
			case PassiveAbility.RefreshType.TimedDelay:
			{
				this.mainCoroutine = base.StartCoroutine(this.TimedCoroutine());
				break;
			}
		}
	}

	private IEnumerator FixedUpdateCoroutine()
	{
		while (base.enabled)
		{
			yield return new WaitForFixedUpdate();
			if (this.delay != 0f)
			{
				yield return this.Delay();
			}
			// refreshTime becomes the elapsed step so Act can scale by it; in TimedDelay mode it
			// keeps the configured interval.
			this.refreshTime = Time.fixedDeltaTime;
			this.Act();
		}
	}

	private IEnumerator TimedCoroutine()
	{
		while (base.enabled)
		{
			yield return new WaitForSeconds(this.refreshTime);
			if (this.delay != 0f)
			{
				yield return this.Delay();
			}
			this.Act();
		}
	}

	private IEnumerator UpdateCoroutine()
	{
		while (base.enabled)
		{
			yield return 0;
			if (this.delay != 0f)
			{
				yield return this.Delay();
			}
			this.refreshTime = Time.deltaTime;
			this.Act();
		}
	}

	public enum RefreshType
	{
		Update,
		FixedUpdate,
		TimedDelay,
		None
	}
}
