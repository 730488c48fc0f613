/*
 * Quest types come from the Quests component, and the player's progress lives in the static
 * PlayerQuests list. Loading takes two calls: Load restores the saved list, and Unserialize later
 * adds the quests now open and starts watching item changes. Completing a quest pays its items,
 * grants its rewards and opens the quests that depended on it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class QuestType
{
	public string name;
	public Texture2D icon;
	public Texture2D picture;
	public bool isMail;
	public bool display = true;
	public ItemPrice[] requiredItems;
	public ItemPrice[] rewardItems;
	// The quest comes once this one is completed and the player has the level
	public string requiredQuest;
	public int requiredLevel;
}

public class Quests : MonoBehaviour
{
	public QuestType[] types;

	public static Quests instance;

	void Awake()
	{
		instance = this;
	}
}

public class PlayerQuest
{
	public QuestType questType;
	public bool completed;
	public bool isNew = true;

	public bool CanBeCompleted()
	{
		// Required items outside the player's level range are ignored, just as Pay skips them.
		foreach (ItemPrice price in questType.requiredItems) if (price.Applies() && !price.IsEnough()) return false;
		return true;
	}
}

public static class PlayerQuests
{
	public static List<PlayerQuest> playerQuests = new List<PlayerQuest>();

	public static System.Action<string> QuestCompleteEvent;
	public static CallbackVoid QuestsUpdateEvent;

	public static PlayerQuest GetPlayerQuest(string questName)
	{
		foreach (PlayerQuest quest in playerQuests) if (quest.questType.name == questName) return quest;
		return null;
	}

	public static bool IsQuestCompleted(string questName)
	{
		PlayerQuest quest = GetPlayerQuest(questName);
		return quest != null && quest.completed;
	}

	// Adds the quests that the completed ones and the level open
	public static void CheckNewQuests()
	{
		foreach (QuestType type in Quests.instance.types) {
			// A quest already in the list is never added again, so repeated checks add only newly
			// opened ones.
			if (GetPlayerQuest(type.name) != null || type.requiredLevel > Player.instance.level) continue;
			// An empty requiredQuest means the quest has no prerequisite.
			if (type.requiredQuest != string.Empty && !IsQuestCompleted(type.requiredQuest)) continue;
			PlayerQuest quest = new PlayerQuest();
			quest.questType = type;
			playerQuests.Add(quest);
		}
		if (QuestsUpdateEvent != null) QuestsUpdateEvent();
	}

	public static void CompleteQuest(PlayerQuest quest)
	{
		PlayerItems.Pay(quest.questType.requiredItems);
		// Rewards go through AddItem, so an "experience" reward raises experience and may level
		// the player up.
		foreach (ItemPrice reward in quest.questType.rewardItems) PlayerItems.AddItem(reward.typeName, reward.count);
		quest.completed = true;
		quest.isNew = false;
		if (QuestCompleteEvent != null) QuestCompleteEvent(quest.questType.name);
		// This runs after completed is set, so quests that require this one open at once.
		CheckNewQuests();
	}

	// The saved quests, there before the first scene loads (Profile.Load)
	public static void Load()
	{
		// Unsubscribing keeps item changes from counting quests while the list is replaced, and it
		// leaves only the one subscription that Unserialize adds later.
		PlayerItems.ItemsUpdatedEvent -= OnItemsUpdated;
		playerQuests = new List<PlayerQuest>();
		foreach (JSONObject json in Profile.Get("quests").list) {
			PlayerQuest quest = new PlayerQuest();
			// A saved name with no matching type leaves questType null.
			quest.questType = Array.Find(Quests.instance.types, type => type.name == json.GetField("name").str);
			quest.completed = json.GetField("completed").b;
			quest.isNew = json.GetField("isNew").b;
			playerQuests.Add(quest);
		}
	}

	// Once the player and the first scene are there: the quests that they open; then the quests follow the items
	public static void Unserialize()
	{
		CheckNewQuests();
		// This sets the baseline count that OnItemsUpdated compares against.
		completable = Completable();
		PlayerItems.ItemsUpdatedEvent += OnItemsUpdated;
	}

	static int completable;

	static int Completable()
	{
		return playerQuests.FindAll(quest => !quest.completed && quest.CanBeCompleted()).Count;
	}

	// The quests are updated when the items make a quest completable, or no longer
	static void OnItemsUpdated()
	{
		int count = Completable();
		// An event fires only when the number of completable quests changes: a move from 2 to 2 is
		// silent, while 2 to 3 raises QuestsUpdateEvent.
		if (count == completable) return;
		completable = count;
		if (QuestsUpdateEvent != null) QuestsUpdateEvent();
	}

	public static JSONObject Serialize()
	{
		JSONObject quests = JSONObject.Create(JSONObject.Type.ARRAY);
		foreach (PlayerQuest quest in playerQuests) {
			JSONObject json = new JSONObject();
			json.AddField("name", quest.questType.name);
			json.AddField("completed", quest.completed);
			json.AddField("isNew", quest.isNew);
			quests.Add(json);
		}
		return quests;
	}
}
