/*
 * Describes item types and item prices, and looks item types up by name through the Items
 * component that Awake makes the static instance.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemPrice
{
	public string typeName;
	public int count;
	public int minLevel;
	public int maxLevel;

	public ItemType GetItemType()
	{
		return Items.GetItemType(typeName);
	}

	public PlayerItem GetPlayerItem()
	{
		return PlayerItems.GetItem(typeName);
	}

	// Without a level range it always applies
	public bool Applies()
	{
		// The range includes minLevel and excludes maxLevel, so minLevel 2 and maxLevel 5 apply at
		// levels 2 to 4.
		return (minLevel == 0 && maxLevel == 0) || (minLevel <= Player.instance.level && Player.instance.level < maxLevel);
	}

	// A tool is enough while it has the wear left, or a second piece
	public bool IsEnough()
	{
		PlayerItem item = GetPlayerItem();
		if (item.type.maxUsage == 0) return item.count >= count;
		// For a tool the count is wear: maxUsage 100, usage 80 and count 30 leave 20, which is too
		// little with one piece but enough with two.
		return item.count > 0 && (item.type.maxUsage - item.usage >= count || item.count > 1);
	}

	public GUIContent GetContent()
	{
		return new GUIContent(count.ToString(), GetItemType().icon);
	}
}

[Serializable]
public class ItemRecipeType
{
	public ItemPrice item;
	public int requiredLevel;
}

[Serializable]
public class ItemType
{
	public string name;
	public Texture2D icon;
	public Texture2D helpIcon;
	public int maxUsage;
	public bool notRemovable;
	public bool drop;
	public string requiredScenes;
	public string requiredCraftQuest;
	public int requiredBuyLevel;
	public string requiredBuyQuest;
	public ItemPrice[] price;
	public ItemPrice[] craftPrice;
	[NonSerialized]
	public EntityType entityType;
	[NonSerialized]
	public ShopType shopType;

	// The pickup that flies to the player, named as the item
	public GameObject InstantiateItem()
	{
		GameObject item = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("drop"));
		item.name = name;
		return item;
	}

	public bool CanBeUsed()
	{
		// The loaded scene name only has to occur somewhere inside requiredScenes.
		return requiredScenes == string.Empty || requiredScenes.Contains(Scenes.loadedSceneName);
	}
}

public class Items : MonoBehaviour
{
	public ItemType[] types;

	public static Items instance;

	void Awake()
	{
		instance = this;
	}

	public static ItemType GetItemType(string name)
	{
		// The first type with that name wins, and an unknown name gives null.
		foreach (ItemType type in instance.types) if (type.name == name) return type;
		return null;
	}
}
