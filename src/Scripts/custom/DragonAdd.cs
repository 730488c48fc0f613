/*
 * Spawns the dragon at dragonSpawn the first time an entity reaches state "upgrade", then makes it
 * the current target.
 */
using UnityEngine;

public class DragonAdd : MonoBehaviour
{
	public Transform dragonSpawn;	
	/// <summary>
	/// Static, so at most one dragon is added by this path for the whole session, across instances
	/// and scenes.
	/// </summary>
	private static bool dragonAdded = false;
	
	private void OnStateChange(EntityState sender)
	{
		if (!dragonAdded && sender.currentState.name == "upgrade") {
			// No dragon is added when one already exists.
			if (PlayerEntities.GetEntityByName("dragon") == null) {
		
				dragonAdded = true;
		
				JSONObject json = new JSONObject();
				json.AddField("asset", "dragon");
				json.AddField("positionX", dragonSpawn.position.x);
				json.AddField("positionY", dragonSpawn.position.y);
				json.AddField("positionZ", dragonSpawn.position.z);

				GameObject entity = PlayerEntities.AddEntity(this, json);
				Control.instance.ChangeCurrentTarget(entity);
			}
		}
	}
}
