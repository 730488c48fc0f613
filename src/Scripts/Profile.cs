/*
 * Holds the loaded profile's name and JSON. Save rebuilds the whole JSON from the player, items,
 * entities and quests. Load reads it back directly into entities and quests only; Player and
 * PlayerItems read their own parts through Get.
 */
using UnityEngine;

// A saved game: one JSON text in PlayerPrefs under "PROFILE_" + name
public static class Profile
{
	public static string name = string.Empty;
	public static JSONObject data = new JSONObject();

	public static bool Load(string profileName)
	{
		name = profileName;
		string text = PlayerPrefs.GetString("PROFILE_" + profileName);
		// An empty or missing key gives an empty profile, and Load then returns false.
		data = text == string.Empty ? new JSONObject() : new JSONObject(text);
		PlayerEntities.Unserialize();
		PlayerQuests.Load();
		return text != string.Empty;
	}

	public static JSONObject Get(string part)
	{
		JSONObject json = data.GetField(part);
		// A missing part gives an empty object, so callers need no null check.
		return json != null ? json : new JSONObject();
	}

	public static void Save()
	{
		data = new JSONObject();
		data.AddField("player", Player.Serialize());
		data.AddField("items", PlayerItems.Serialize());
		data.AddField("entities", PlayerEntities.Serialize());
		data.AddField("quests", PlayerQuests.Serialize());
		PlayerPrefs.SetString("PROFILE_" + name, data.ToString());
		Console.Log("Profile - saved " + name);
	}

	public static void Delete(string profile)
	{
		PlayerPrefs.DeleteKey("PROFILE_" + profile);
		Console.Log("Profile - deleted " + profile);
	}
}
