/*
 * Shop entries are looked up by name through the Shop component that Awake makes the static
 * instance. Each entry finds its item by name and its paid pack by priceValue.
 */
using UnityEngine;
using System;

[Serializable]
public class ShopType
{
	public string name;
	public string category;
	public int count = 1;
	[NonSerialized]
	public int currentCount;
	public int maxCount;
	public int requiredLevel;
	public string requiredQuest;
	// The product id of a paid pack
	public string priceValue;

	public ItemType GetItemType()
	{
		return Items.GetItemType(name);
	}

	public PaymentType GetPaymentType()
	{
		return Payments.GetPaymentType(priceValue);
	}
}

public class Shop : MonoBehaviour
{
	public ShopType[] types;

	public static Shop instance;

	void Awake()
	{
		instance = this;
	}

	public static ShopType GetShopType(string assetName)
	{
		foreach (ShopType type in instance.types) if (type.name == assetName) return type;
		return null;
	}
}
