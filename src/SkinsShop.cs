/*
 * Builds the skin shop rows and tracks which skins are owned and selected for one customizable
 * ability of the player, found by type name. Initialize loads saved state, clones the template row
 * for each skin, then selects the saved skin. Later selections and purchases go through
 * SelectSkin, which saves to PlayerPrefs and refreshes the row labels.
 */
using System;

using UnityEngine.UI;
using LANRIDOR;

using UnityEngine;

public class SkinsShop : MonoBehaviour
{
	private static SkinsShop instance;
	public bool mainShop;
	[HideInInspector]
	public string customizeName;
	public CustomizeAbillity customize;
	public SkinShopItem templateSkin;
	public Image[] pushSelectedSkinImages;

	public Skin[] skins;

	private SkinShopItem[] skinsItems;
	[HideInInspector]
	public int selectedSkin;


	public static SkinsShop Instance
	{
		get
		{
			// Looked up lazily on first access, unless a main shop has already registered itself
			// in Initialize.
			if (instance == null)
				instance = FindObjectOfType<SkinsShop>();
			return instance;
		}
	}

	void OnValidate()
	{
		// Stores the type name in the editor so FindCustomize can match the player's live ability
		// at runtime.
		if(customize != null)
		    customizeName = customize.GetType().FullName;
	}

	void Awake () 
	{
		Initialize();
	}

	public void Initialize()
	{
		// The null check makes repeated calls do nothing after the first.
		if (skinsItems == null)
		{
			if(mainShop && instance != this)
				instance = this;
		    FindCustomize();

			LoadPlayerPrefs();

			Transform parent = templateSkin.transform.parent;
			templateSkin.skin = skins[0];
			templateSkin.price = skins[0].price;
			skinsItems = new SkinShopItem[skins.Length];
			// The template itself becomes row 0, and only rows 1 and up are clones, so there is
			// one row per skin.
			skinsItems[0] = templateSkin;
			for (int i = 1; i < skins.Length; i++)
			{
				skinsItems[i] = Instantiate(templateSkin);
				skinsItems[i].transform.SetParent(parent);
				skinsItems[i].transform.localScale = templateSkin.transform.localScale;
				skinsItems[i].skin = skins[i];
				skinsItems[i].index = i;
			}

			// Must run after LoadPlayerPrefs, which sets customize.selected.
			SelectSkin(customize.selected); 
		}
	}

	public void SelectSkin(int index)
	{
        // An owned skin is applied at once. An unowned one is first bought, and the recursive call
        // then takes the owned branch to apply it again.
        if (skins[index].bought)
        {
			selectedSkin = index;
			
			customize.SetCustom(selectedSkin);
		}
		else if (BuyCustom(index))
		{
			skinsItems[index].Bought = true;
			skinsItems[index].priceText.gameObject.SetActive(false);
			selectedSkin = index;
			
			customize.SetCustom(selectedSkin);

			SelectSkin(index);
		}
		SavePlayerPrefs();

		foreach (Image i in pushSelectedSkinImages)
		{
			if(i != null)
			    i.sprite = this.skins [selectedSkin].sprite;
		}

		// Every row is reset to "Select" before the clicked row gets "Selected".
		foreach (SkinShopItem i in skinsItems)
		{
			i.stateText.text = "Select";

		}

		skinsItems[index].stateText.text = "Selected";
	}

	public virtual bool BuyCustom(int index)
	{
		var skin = this.skins[index];
		if (!skin.bought && GameManager.Instance.Buy(skin.price))
		{
			skin.bought = true;
			customize.selected = index;
			
			return true;
		}
		else
		{
			customize.SetCustom();
			
			return false;
		}
	}

	void SavePlayerPrefs()
	{
		// Keys combine the ability's type name with a suffix, such as "_selected" or "_3_bought"
		// for skin 3.
		PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_selected", selectedSkin);
		for (int i = 1; i < skins.Length; i++)
		{
			PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_" + i + "_bought", skins[i].bought ? 1 : 0);
		}
	}

	void LoadPlayerPrefs()
	{
		customize.selected = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_selected");
		// Skin 0 is never saved and is always owned after loading.
		skins[0].bought = true;
		for (int i = 1; i < skins.Length; i++)
		{
			skins[i].bought = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_" + i + "_bought") != 0;
		}
	}

	void FindCustomize()
	{
		foreach(Ability ab in Player.Instance.abilities)
		{
			string typeFullName = ab.GetType().FullName;
            if (string.Equals(typeFullName, customizeName))
            {
                customize = ab as CustomizeAbillity;
                break;
            }
		}
	}
	[Serializable]
	public class Skin
	{
		public string name;
		public int price;
		public bool bought;
		public Sprite sprite;
		public string description;

		public int minValue;
		public int maxValue;
	}
}
