/*
 * Keeps the player's level, experience, reward fields and named string variables in one static
 * instance. Unserialize builds that instance from the profile's "player" part, and Serialize
 * writes it back. Experience raises the level through the PlayerExperience table, one level and
 * one LevelUpEvent at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player
{
	public string profile = string.Empty;
	public int level = 1;
	public int experience = 0;
	public int lastRewardsDay = 1;
	public long lastRewardsTime = 0;
	Dictionary<string, string> vars = new Dictionary<string, string>();

	public static CallbackVoid LevelUpEvent;
	public static CallbackVoid ExperienceChangeEvent;

	public static Player instance;

	public static int GetLevel()
	{
		return instance.level;
	}

	public string GetVar(string name)
	{
		string value;
		return vars.TryGetValue(name, out value) ? value : string.Empty;
	}

	public void SetVar(string name, string value)
	{
		vars[name] = value;
	}

	public static void AddExperience(int count)
	{
		instance.experience += count;
		if (ExperienceChangeEvent != null) ExperienceChangeEvent();

		// This loops so that a large gain raises several levels, each with its own event. At level
		// 1 with 5 experience, adding 30 gives 35, which reaches level 3 and fires LevelUpEvent
		// twice.
		while (instance.level < PlayerExperience.GetLevel(instance.experience)) {
			instance.level++;
			if (LevelUpEvent != null) LevelUpEvent();
		}
	}

	public static void Unserialize()
	{
		instance = new Player();
		instance.profile = Profile.name;

		JSONObject json = Profile.Get("player");
		if (json.HasField("level")) {
			instance.level = (int)json.GetField("level").n;
			instance.experience = (int)json.GetField("experience").n;
			instance.lastRewardsDay = (int)json.GetField("lastRewardsDay").n;
			// Serialize stores the time as text, so it is parsed back here.
			instance.lastRewardsTime = long.Parse(json.GetField("lastRewardsTime").str);
			JSONObject vars = json.GetField("vars");
			for (int i = 0; i < vars.keys.Count; i++) instance.vars[vars.keys[i]] = vars.list[i].str;
		}
		if (ExperienceChangeEvent != null) ExperienceChangeEvent();
	}

	public static JSONObject Serialize()
	{
		JSONObject json = new JSONObject();
		json.AddField("level", instance.level);
		json.AddField("experience", instance.experience);
		json.AddField("lastRewardsDay", instance.lastRewardsDay);
		json.AddField("lastRewardsTime", instance.lastRewardsTime.ToString());
		JSONObject vars = new JSONObject();
		foreach (KeyValuePair<string, string> var in instance.vars) vars.AddField(var.Key, var.Value);
		json.AddField("vars", vars);
		return json;
	}
}

public static class PlayerExperience
{
	// Experience that each level starts at
	public static int[] levels = { 0, 0, 10, 30, 60, 100, 150, 210, 280, 360, 450 };

	public static int GetLevel(int experience)
	{
		int level = 1;
		while (level + 1 < levels.Length && experience >= levels[level + 1]) level++;
		return level;
	}

	// Share of the current level done, 0 to 1
	public static float GetProgress(int experience)
	{
		int level = GetLevel(experience);
		if (level + 1 >= levels.Length) return 1;
		// At level 3, 35 experience gives (35 - 30) / (60 - 30), about 0.17.
		return (float)(experience - levels[level]) / (levels[level + 1] - levels[level]);
	}
}
