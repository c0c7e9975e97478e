/*
 * Sells ability levels through GameManager.Buy and stores each level in PlayerPrefs under
 * abilityLevel_ plus the type name. Start loads these levels, and PlayerPrefs.GetInt gives 0 when
 * a level is unset. Awake first gives every item its index and a reference back to the shop.
 */
using UnityEngine;

/// <summary>
/// Sells ability levels: levelsPrices[level] buys the next one. Levels are kept in PlayerPrefs per
/// ability type.
/// </summary>
public class AbilitiesShop : MonoBehaviour {

	public UpgradableAbility[] items;

	void Awake () {

		for (int i = 0; i < items.Length; i++) {
			items [i].index = i;
			items [i].shop = this;
		}

	}

	void Start () {

		foreach (UpgradableAbility item in items) {
			item.ability.level = PlayerPrefs.GetInt ("abilityLevel_" + item.abilityTypeName);
			item.ability.UpdateLevel ();
			Refresh (item);
		}

	}

	public void Upgrade (int index) {

		UpgradableAbility item = items [index];
		Ability ability = item.ability;

		if (ability.level >= item.levelsPrices.Length || !LANRIDOR.GameManager.Instance.Buy (item.levelsPrices [ability.level]))
			return;

		ability.level++;
		ability.UpdateLevel ();
		PlayerPrefs.SetInt ("abilityLevel_" + item.abilityTypeName, ability.level);
		Refresh (item);

	}

	private void Refresh (UpgradableAbility item) {

		int level = item.ability.level;
		bool topLevel = level >= item.levelsPrices.Length;

		item.priceText.text = topLevel ? string.Empty : item.levelsPrices [level].ToString ();
		// With three prices, level 1 fills the bar to 1/3 and shows levelsPrices[1]; level 3
		// empties the price and hides the buy button.
		item.bar.FillAmount = (float)level / item.levelsPrices.Length;
		item.buyButton.SetActive (!topLevel);

	}
}
