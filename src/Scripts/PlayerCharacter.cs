/*
 * Controls the player's avatar. Load spawns it as an entity and caches its controller and
 * customizer. Other methods teleport it to named spawn points, play timed actions, and hold it
 * seated until StandUp clears currentAction.
 */
using UnityEngine;
using System.Collections;

public class PlayerCharacter : MonoBehaviour
{
    public string characterName = "man";
    public string defaultAction = "action";
    public string currentAction = string.Empty;
    public GameObject character;
    public CharacterControl characterControl;
    public PlayerCharacterCustomize characterCustomize;

    public static PlayerCharacter instance;
    private void Awake()
    {
        instance = this;
    }

    // Load player character
    public static void Load() {
        JSONObject json = new JSONObject();
        json.AddField("asset", instance.characterName);

        // Load must run before the other static methods, which all use the cached character and
        // characterControl.
        instance.character = Entities.LoadEntity(json);
        instance.characterControl = instance.character.GetComponent<CharacterControl>();
        instance.characterCustomize = instance.character.GetComponent<PlayerCharacterCustomize>();
        instance.characterCustomize.Init();

        IsoCameraFollow.SetTarget(instance.character.transform);
    }
	
    // Set position to spawn point
    public static Transform SetToSpawnPoint(string spawnPointName) {
   
        // Returns null when no character has been loaded.
        if (!instance.characterControl) return null;
		
		// Stand up
		StandUp();
		
        GameObject spawnPoint = GameObject.Find(spawnPointName);	
        if (spawnPoint) {
          instance.characterControl.Teleport(spawnPoint.transform);
          instance.character.transform.eulerAngles = spawnPoint.transform.eulerAngles;

          return spawnPoint.transform;
        }

        return null;
    }
	
	// Any kind of action
    public static IEnumerator Action(string action, float delay = 1) {
	
		// An empty action falls back to defaultAction.
		if (action == string.Empty) action = instance.defaultAction;
		instance.currentAction = action;

		instance.characterControl.StopMovement();
        Control.enableControl = false;

        // Play animation and effect
        instance.characterControl.Play(action);
		
		// Sound
		Sound.PlaySound(action, delay);

        // Player control stays off for the delay, 1 s by default, then idles and is restored.
        yield return new WaitForSeconds(delay);

		instance.characterControl.Idle();
        Control.enableControl = true;
		
		instance.currentAction = string.Empty;
    }
	
	
	// Sit
	public static IEnumerator Sit(string spawnPointName, string animationName = "sit") {
	
		// SetToSpawnPoint calls StandUp, which enables control and clears currentAction, so
		// Disable and the "sit" marker must come after it.
		Transform spawnPoint = SetToSpawnPoint(spawnPointName);
		instance.characterControl.Play(animationName);
		Control.Disable();

		instance.currentAction = "sit";

		// Teleports each physics step to keep the character on a moving seat. The loop ends when
		// StandUp clears currentAction, or at once if the spawn point is missing, though
		// currentAction then stays "sit".
		while (spawnPoint != null && instance.currentAction == "sit") { 		
			instance.characterControl.Teleport(spawnPoint);
			yield return new WaitForFixedUpdate();
		}
	}
	
	public static void StandUp() {
		instance.StopCoroutine("Sit");
		instance.characterControl.Idle();
		Control.Enable();
		
		instance.currentAction = string.Empty;
	}
}
