/*
 * Shows one skin's price, name, description and sprite in a shop row, and passes clicks to the
 * shop by index. Setting Bought swaps the price label for the state label.
 */
using UnityEngine.UI;

using UnityEngine;

public class SkinShopItem : MonoBehaviour 
{
	public Text priceText;
	public Text stateText;
	public Text skinName;
	public Text descriptionText;
	public Image skinImage;
	public Outline selectedOutline;

	public int price;
	public int index;

	public SkinsShop.Skin skin;
	public SkinsShop shop;

	void Start () 
	{
		Initialize();
	}


	void Initialize()
	{
		priceText.text = skin.price.ToString();
		// The item at index 0 always shows as owned, whatever its skin's flag.
		Bought = index != 0 ? skin.bought : true;
		skinImage.sprite = skin.sprite;
		skinName.text = skin.name;
		descriptionText.text = skin.description;
	}

	public void Select()
	{
		shop.SelectSkin(index);
	}

	public bool Bought
	{
		set
		{
			priceText.gameObject.SetActive(!value);
			stateText.gameObject.SetActive(value);
		}
	}
}
