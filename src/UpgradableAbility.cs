/*
 * Connects a shop upgrade row to the player's live ability of a stored type and passes upgrade
 * clicks to the shop by index.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UpgradableAbility : MonoBehaviour {

	public string abilityTypeName;
	public Ability ability;
	public GameObject buyButton;
	public int[] levelsPrices;
    public Bar bar;
    public Text priceText;

    [HideInInspector]
	public int index;
	[HideInInspector]
	public AbilitiesShop shop;

	void OnValidate()
	{
		// The type name is captured in the editor.
		if ( ability != null)
		    abilityTypeName = ability.GetType().FullName;
			
	}

	public void Awake ()
	{
        // At runtime, the serialized reference is replaced by the player's first ability whose
        // full type name matches.
        foreach(Ability ab in Player.Instance.abilities)
            {

                string typeFullName = ab.GetType().FullName;
                if (string.Equals(typeFullName, abilityTypeName))
                {
                    ability = ab;
                    break;
                }
			}
        
        bar.Initialize();
    }

    public void Upgrade()
	{
		shop.Upgrade(index);
	}
}
