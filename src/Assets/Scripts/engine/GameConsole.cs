/*
 * Handlers for console commands. They save or delete the profile, change scene, spawn an entity at
 * the origin, grant items and restyle the dragon, each reading its arguments from a string array
 * by position.
 */
using UnityEngine;

public class GameConsole : MonoBehaviour
{
	public static GameConsole instance;

	private void Awake()
	{
		instance = this;
	}

	private void ConsoleSave()
	{
		Profile.Save();
	}

	private void ConsoleReset()
	{
		Profile.Delete(Player.instance.profile);

		// The profile is deleted first, then scene index 0 is loaded, so startup runs again with
		// no saved data.
		Application.LoadLevel(0);
	}

	private void ConsoleChangeScene(string[] args) {

        if (args.Length > 1) StartCoroutine(Game.instance.ChangeScene(args[0], args[1]));
        else StartCoroutine(Game.instance.ChangeScene(args[0]));
	}

	private void ConsoleAddEntity(string[] args) {

		JSONObject json = new JSONObject();
		json.AddField("asset", args[0]);
		json.AddField("positionX", 0);
		json.AddField("positionY", 0);
		json.AddField("positionZ", 0);

		PlayerEntities.AddEntity(this, json);
	}
	
	private void ConsoleAddItem(string[] args) {
		Console.Log("Add item " + args[0]);

		int count = 1;
		// Count defaults to 1, and int.Parse throws on a non-numeric second argument.
		if (args.Length > 1) count = int.Parse(args[1]);

		PlayerItems.AddItem(args[0], count);
	}

	private void ConsoleDragonCustomize(string[] args) {

		Entity entity = PlayerEntities.GetEntityByName("dragon");
		if (entity != null) entity.SendMessage("Customize", args[0]);
	}
}
