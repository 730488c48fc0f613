/*
 * Keeps the entity type table of the one Entities component and the list of entity objects built
 * from saved JSON. LoadEntity instantiates the prefab named by "asset", places and turns it, and
 * for objects with an Entity component sets the type, restores the state, records the object and
 * parents it under the loaded scene. DestroyEntity takes the object out of that list and out of
 * PlayerEntities before destroying it.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class EntityType
{
	public string name;
	public Texture2D icon;
	public ItemRecipeType[] recipes;
	public bool unpackable = true;
}

public class Entities : MonoBehaviour
{
	public EntityType[] types;

	// Raised when entities are placed, moved or removed: the path grid follows them
	public static CallbackVoid OnEntitiesUpdateEvent;
	public static ArrayList loadedEntities = new ArrayList();

	public static Entities instance;

	void Awake()
	{
		instance = this;
	}

	public static EntityType GetEntityType(string name)
	{
		// Needs Awake to have set instance; names must match exactly, the first match wins, and
		// null comes back when none does.
		foreach (EntityType type in instance.types) if (type.name == name) return type;
		return null;
	}

	// The asset's prefab, named as the asset, at the saved place
	public static GameObject LoadEntity(JSONObject json)
	{
		string asset = json.GetField("asset").str;
		GameObject go = (GameObject)Instantiate(Resources.Load(asset));
		go.name = asset;
		if (json.HasField("positionX"))
			go.transform.position = new Vector3(json.GetField("positionX").n, json.GetField("positionY").n, json.GetField("positionZ").n);
		if (json.HasField("rotationY"))
			go.transform.eulerAngles = new Vector3(0, json.GetField("rotationY").n, 0);

		Entity entity = go.GetComponent<Entity>();
		if (entity != null) {
			entity.type = GetEntityType(asset);
			if (entity.state) entity.state.Load(json);
			loadedEntities.Add(go);
			if (Scenes.loadedScene != null) go.transform.parent = Scenes.loadedScene.transform;
		}
		return go;
	}

	public static Entity GetEntityByName(string name)
	{
		// Destroyed objects still in the list compare equal to null and are skipped.
		foreach (GameObject go in loadedEntities) if (go != null && go.name == name) return go.GetComponent<Entity>();
		return null;
	}

	// updateGrid: the path grid is scanned again
	public static void DestroyEntity(GameObject go, bool updateGrid)
	{
		loadedEntities.Remove(go);
		PlayerEntities.Remove(go.GetComponent<Entity>());
		Destroy(go);
		// Listeners run only when updateGrid is set, so a batch of removals can raise the event
		// once at the end.
		if (updateGrid && OnEntitiesUpdateEvent != null) OnEntitiesUpdateEvent();
	}
}
