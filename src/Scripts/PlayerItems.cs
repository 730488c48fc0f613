/*
 * Tracks the player's inventory in one static instance: a list of PlayerItem entries with counts
 * and, for tools, accumulated wear. Adding, removing, paying, buying and crafting change that list
 * and then raise ItemsUpdatedEvent, which PlayerQuests listens to. Unserialize and Serialize move
 * the list to and from the profile's "items" part.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerItem
{
	public ItemType type;
	public int count;
	public int usage;
}

public class PlayerItems
{
	public List<PlayerItem> playerItems = new List<PlayerItem>();

	public static CallbackVoid ItemsUpdatedEvent;
	public static CallbackVoid CoinsBuyEvent;
	public static System.Action<string, int> ItemAddEvent;
	public static System.Action<string, int> ItemBuyEvent;
	public static System.Action<string, int> ItemCraftEvent;

	public static PlayerItems instance = new PlayerItems();

	// A missing item is a detached one of count 0, unless create is false
	public static PlayerItem GetItem(string name, bool create = true)
	{
		// A found entry is the live one in the list. A created entry is not added, so changes to
		// it are lost unless the caller adds it.
		foreach (PlayerItem item in instance.playerItems) if (item.type.name == name) return item;
		if (!create) return null;
		PlayerItem empty = new PlayerItem();
		empty.type = Items.GetItemType(name);
		return empty;
	}

	static void Updated()
	{
		if (ItemsUpdatedEvent != null) ItemsUpdatedEvent();
	}

	public static void AddItem(string name, int count)
	{
		// Experience is not an inventory entry, so it goes straight to the player.
		if (name == "experience") {
			Player.AddExperience(count);
			return;
		}
		PlayerItem item = GetItem(name, false);
		if (item == null) {
			item = GetItem(name);
			// A name with no ItemType is logged and dropped rather than stored.
			if (item.type == null) {
				Console.Log("No item " + name);
				return;
			}
			instance.playerItems.Add(item);
		}
		item.count += count;
		if (ItemAddEvent != null) ItemAddEvent(name, count);
		Updated();
	}

	public static void RemoveItem(string name, int count)
	{
		PlayerItem item = GetItem(name, false);
		item.count -= count;
		// The entry leaves the list once its count reaches zero or less.
		if (item.count <= 0) instance.playerItems.Remove(item);
		Updated();
	}

	// Takes the prices that apply at the player's level; a tool's price is the wear in percent
	public static void Pay(ItemPrice[] prices)
	{
		foreach (ItemPrice price in prices) {
			if (!price.Applies()) continue;
			PlayerItem item = price.GetPlayerItem();
			if (item.type.maxUsage == 0) {
				RemoveItem(price.typeName, price.count);
				continue;
			}
			item.usage += price.count;
			// Each full maxUsage of wear uses up one piece. With maxUsage 100, usage 80, count 2
			// and a price of 30, usage becomes 110; one piece is then removed, leaving usage 10
			// and count 1.
			while (item.usage >= item.type.maxUsage && item.count > 0) {
				item.usage -= item.type.maxUsage;
				RemoveItem(price.typeName, 1);
			}
			// With no piece left, leftover wear is cleared so it does not carry over.
			if (item.count == 0) item.usage = 0;
		}
		Updated();
	}

	public static void BuyItem(MonoBehaviour sender, string name, int count = 1)
	{
		ItemType type = Items.GetItemType(name);
		// Only the first price of the type is charged.
		if (type.price.Length > 0) Pay(new ItemPrice[] { type.price[0] });
		// a placed entity is in the world already
		if (type.entityType == null) AddItem(name, count);

		if (ItemBuyEvent != null) ItemBuyEvent(name, count);
		if (name.Contains("coin") && CoinsBuyEvent != null) CoinsBuyEvent();
		Updated();
		sender.SendMessage("OnBuyItem", SendMessageOptions.DontRequireReceiver);
	}

	// add: whether the crafted item goes to the items here, or comes as a drop
	public static void CraftItem(MonoBehaviour sender, ItemRecipeType recipe, bool add)
	{
		Pay(recipe.item.GetItemType().craftPrice);
		if (add) AddItem(recipe.item.typeName, 1);
		if (ItemCraftEvent != null) ItemCraftEvent(recipe.item.typeName, 1);
	}

	public static void SortItems()
	{
		instance.playerItems.Sort((a, b) => string.CompareOrdinal(a.type.name, b.type.name));
		Updated();
	}

	public static void Unserialize()
	{
		// The instance is replaced first, so each GetItem below misses and creates a fresh entry
		// with its type looked up by name.
		instance = new PlayerItems();
		JSONObject items = Profile.Get("items");
		foreach (JSONObject json in items.list) {
			PlayerItem item = GetItem(json.GetField("name").str);
			item.count = (int)json.GetField("count").n;
			item.usage = (int)json.GetField("usage").n;
			instance.playerItems.Add(item);
		}
		Updated();
	}

	public static JSONObject Serialize()
	{
		JSONObject items = JSONObject.Create(JSONObject.Type.ARRAY);
		foreach (PlayerItem item in instance.playerItems) {
			JSONObject json = new JSONObject();
			json.AddField("name", item.type.name);
			json.AddField("count", item.count);
			json.AddField("usage", item.usage);
			items.Add(json);
		}
		return items;
	}
}
