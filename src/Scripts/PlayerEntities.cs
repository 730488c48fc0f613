/*
 * Holds, per scene name, a saved JSON array of the player's entities in stored, and the live
 * Entity components of the current scene in entities. Load builds the live list from a scene's
 * saved array, or from its SceneType's entities string on a first visit. Store writes the live
 * list back under Scenes.loadedSceneName, so it has to run before that name changes, as
 * Scenes.LoadScene does. Serialize stores first whenever a scene is loaded and returns the whole
 * object, which GetFullEntitiesList flattens.
 */
using UnityEngine;
using System.Collections.Generic;

// The player's entities: those of the loaded scene live, those of every scene kept as JSON
public static class PlayerEntities
{
	public static CallbackVoid OnEntityAddEvent;

	static JSONObject stored = new JSONObject();
	static List<Entity> entities = new List<Entity>();

	public static void Unserialize()
	{
		// The live list is emptied without destroying its objects; the next Load rebuilds it from
		// the new profile.
		stored = Profile.Get("entities");
		entities.Clear();
	}

	// A scene not visited yet starts from its scene type
	public static void Load(string sceneName)
	{
		JSONObject list = stored.GetField(sceneName);
		// A scene with no saved array needs a SceneType of that name, whose "[]" default gives an
		// empty scene.
		if (list == null) list = new JSONObject(Scenes.GetSceneType(sceneName).entities);
		entities.Clear();
		foreach (JSONObject json in list.list) entities.Add(Entities.LoadEntity(json).GetComponent<Entity>());
	}

	public static void Store()
	{
		JSONObject list = JSONObject.Create(JSONObject.Type.ARRAY);
		// Destroyed entities compare equal to null and are dropped from the saved array.
		foreach (Entity entity in entities) if (entity != null) list.Add(Serialize(entity));
		// A scene already stored is overwritten at the same index of list, which keeps keys and
		// list aligned; a new one is appended.
		int i = stored.keys.IndexOf(Scenes.loadedSceneName);
		if (i < 0) stored.AddField(Scenes.loadedSceneName, list);
		else stored.list[i] = list;
	}

	static JSONObject Serialize(Entity entity)
	{
		JSONObject json = new JSONObject();
		// The asset name is the object name, which LoadEntity sets to the prefab path, so
		// reloading finds the same prefab.
		json.AddField("asset", entity.name);
		json.AddField("positionX", entity.transform.position.x);
		json.AddField("positionY", entity.transform.position.y);
		json.AddField("positionZ", entity.transform.position.z);
		json.AddField("rotationY", entity.transform.eulerAngles.y);
		if (entity.state) entity.state.Save(json);
		return json;
	}

	public static JSONObject Serialize()
	{
		if (Scenes.loadedScene != null) Store();
		return stored;
	}

	// The entities of every scene
	public static JSONObject GetFullEntitiesList()
	{
		JSONObject full = JSONObject.Create(JSONObject.Type.ARRAY);
		// Each value of stored is one scene's array, so the result is every entity of every scene
		// in one array, the current scene's taken live.
		foreach (JSONObject list in Serialize().list) foreach (JSONObject json in list.list) full.Add(json);
		return full;
	}

	public static Entity GetEntityByName(string name)
	{
		foreach (Entity entity in entities) if (entity != null && entity.name == name) return entity;
		return null;
	}

	public static Entity[] GetPlayerEntities()
	{
		return entities.ToArray();
	}

	public static GameObject AddEntity(MonoBehaviour sender, JSONObject json)
	{
		return Add(sender, Entities.LoadEntity(json));
	}

	// placing: the new entity waits, frozen, to be put in its place
	public static GameObject AddEntity(MonoBehaviour sender, string itemName, bool placing)
	{
		JSONObject json = new JSONObject();
		json.AddField("asset", itemName);
		GameObject go = Entities.LoadEntity(json);
		// A new entity appears where the player's character stands.
		go.transform.position = PlayerCharacter.instance.character.transform.position;
		Entity entity = go.GetComponent<Entity>();
		// A frozen state ignores clicks and its timer until the placing code clears frozen.
		if (placing && entity.state) entity.state.frozen = true;
		return Add(sender, go);
	}

	static GameObject Add(MonoBehaviour sender, GameObject go)
	{
		entities.Add(go.GetComponent<Entity>());
		// The sender is told first, then the add and grid listeners.
		sender.SendMessage("OnAddEntity", go, SendMessageOptions.DontRequireReceiver);
		if (OnEntityAddEvent != null) OnEntityAddEvent();
		if (Entities.OnEntitiesUpdateEvent != null) Entities.OnEntitiesUpdateEvent();
		return go;
	}

	public static void Remove(Entity entity)
	{
		entities.Remove(entity);
	}
}
