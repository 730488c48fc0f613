using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class SceneType
{
	public string name;
	public Texture2D icon;
	public bool allowSave = true;
	public string homeScene;
	public bool homeButton;
	public bool playerLocation;
	// The entities a new game starts with here, a JSON array of {"asset", "positionX", "positionY", "positionZ"}
	public string entities = "[]";
}

public class Scenes : MonoBehaviour
{
	public SceneType[] types;

	public static SceneType loadedSceneType;
	public static string loadedSceneName = string.Empty;
	public static GameObject loadedScene;
	public static bool loadNow = false;

	public static Scenes instance;

	void Awake()
	{
		instance = this;
	}

	public static SceneType GetSceneType(string name)
	{
		foreach (SceneType type in instance.types) if (type.name == name) return type;
		return null;
	}

	// Keeps the entities of the scene left, then puts up the level and the player's entities
	public static IEnumerator LoadScene(string name)
	{
		loadNow = true;
		if (loadedScene != null) {
			// This must come before the Destroy so the old scene's entities are still there to be
			// saved.
			PlayerEntities.Store();
			Entities.loadedEntities.Clear();
			Destroy(loadedScene);
			// Destroy takes effect only at the end of the frame. Waiting keeps the old scene's
			// objects from mixing with the new level.
			yield return new WaitForEndOfFrame();
		}

		Application.LoadLevelAdditive(name);
		yield return null; // the level is there from the next frame on
		// The level's root object must carry the level's name. Otherwise loadedScene is null and
		// entities stay unparented.
		loadedScene = GameObject.Find(name);
		loadedSceneName = name;
		loadedSceneType = GetSceneType(name);

		PlayerEntities.Load(name);
		yield return new WaitForEndOfFrame();
		loadNow = false;
	}
}
