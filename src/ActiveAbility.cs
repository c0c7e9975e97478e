/*
 * Keeps a list of activator objects and counts the ability as active only while it has at least
 * one activator and no deactivators. Adding, removing or clearing activators, and pruning
 * destroyed ones each frame in Update, all recompute the state through UpdateState. UpdateState
 * then shows or hides the player's button and its cooldown child to match. Act plays the action
 * sound on the animal's audio source when both are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActiveAbility : Ability
{
	[Tooltip("Кнопка на канвасе. Только для игрока.")]
	[ColorBackground(ColorBackground.ColorType.GUI)]
	public Button button;

	[ColorBackground(ColorBackground.ColorType.GUI)]
	public Sprite buttonSprite;

	[ColorBackground(ColorBackground.ColorType.GUI)]
	protected btnCd buttonCoolDown;

	public AudioClip actionSound;

	[Header("Active")]
	[SerializeField]
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	protected List<UnityEngine.Object> activators;

	[ColorBackground(ColorBackground.ColorType.GUI)]
	public bool disableButtonOnDeactivate = true;

	[ColorBackground(ColorBackground.ColorType.GUI)]
	public bool changeInteractableValue = true;

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		this.activators = new List<UnityEngine.Object>();
	}

	public override void AbilityStart()
	{
		base.AbilityStart();
		if (this.playerAbility && !this.inMenu)
		{
			// Looked up only for a player ability outside the menu; otherwise it stays null and
			// UpdateState skips the cooldown toggle.
			this.buttonCoolDown = this.button.GetComponentInChildren<btnCd>(true);
		}
		this.UpdateState();
	}

	protected virtual void Update()
	{
		for (int i = 0; i < this.activators.Count; i++)
		{
			// A destroyed Unity object compares equal to null, so it is dropped and the state is
			// recomputed; i-- keeps the element that shifted into slot i from being skipped.
			if (this.activators[i] == null)
			{
				this.activators.RemoveAt(i);
				this.UpdateState();
				i--;
			}
		}
	}

	public override void Act()
	{
		base.Act();
		if (this.animal.audioSource != null && this.actionSound != null)
		{
			this.animal.audioSource.PlayOneShot(this.actionSound);
		}
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		if (this.animal == Player.Instance && !this.inMenu)
		{
			if (this.changeInteractableValue)
			{
				this.button.interactable = true;
			}
			if (this.disableButtonOnDeactivate)
			{
				this.button.gameObject.SetActive(true);
			}
		}
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		if (this.animal == Player.Instance)
		{
			if (this.button != null)
			{
				if (this.changeInteractableValue)
				{
					this.button.interactable = false;
				}
				if (this.disableButtonOnDeactivate)
				{
					this.button.gameObject.SetActive(false);
				}
			}
			else
			{
				UnityEngine.Debug.Log("Button missing!");
			}
		}
	}

	protected override void UpdateState()
	{
		// Deactivators take priority: with one deactivator and three activators the ability is
		// inactive.
		this.active = (this.deactivators.Count != 0 ? false : this.activators.Count > 0);
		if (this.disableAbilityItself)
		{
			base.gameObject.SetActive(this.active);
		}
		if (this.active)
		{
			this.OnActivate();
		}
		else
		{
			this.OnDeactivate();
		}
		// The cooldown child is shown only while active, and only when changeInteractableValue is
		// set.
		if (this.buttonCoolDown != null && this.changeInteractableValue)
		{
			this.buttonCoolDown.gameObject.SetActive(this.active);
		}
	}

	protected override void CheckState()
	{
		// Recomputes the flag like UpdateState but with no side effects on the button or
		// GameObject.
		this.active = (this.deactivators.Count != 0 ? false : this.activators.Count > 0);
	}

	public void AddActivator(UnityEngine.Object activator)
	{
		// A duplicate activator is ignored, so UpdateState does not run twice for the same object.
		if (!this.activators.Contains(activator))
		{
			this.activators.Add(activator);
			this.UpdateState();
		}
	}

	public bool RemoveActivator(UnityEngine.Object activator)
	{
		bool removed = false;
		// Repeats until every copy is gone; UpdateState runs even when nothing was removed.
		while (this.activators.Remove(activator))
		{
			removed = true;
		}
		this.UpdateState();
		return removed;
	}

	public virtual void ClearActivators()
	{
		this.activators.Clear();
		this.UpdateState();
	}
}
