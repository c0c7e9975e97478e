using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A creature: owns the abilities found on its child objects and wakes and starts them.
/// </summary>
public class Animal : MonoBehaviour
{
	public List<Ability> abilities;

	public Animator animator;
	public AudioSource audioSource;

	public float size = 1;
	public int side;

	public GameObject mapMark;

	protected virtual void Awake()
	{
		// Inactive children count too, so abilities that start switched off are still owned.
		this.abilities = new List<Ability>(this.GetComponentsInChildren<Ability>(true));
		foreach (Ability ability in this.abilities)
		{
			ability.animal = this;
			ability.AbilityAwake();
		}
	}

	protected virtual void Start()
	{
		foreach (Ability ability in this.abilities)
		{
			ability.ForceStart();
		}
	}

	public T GetAbility<T>() where T : Ability
	{
		foreach (Ability ability in this.abilities)
		{
			if (ability is T)
			{
				return (T)ability;
			}
		}
		return null;
	}
}
