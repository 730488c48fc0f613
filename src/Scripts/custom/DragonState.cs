/*
 * Keeps one dragon in static dragonState, destroying later copies, and outside the main scene
 * starts it flying.
 */
using UnityEngine;

public class DragonState : MonoBehaviour
{
    public static DragonState dragonState;
    private void Start()
    {
		if (dragonState == null) dragonState = this;
        else Destroy(gameObject);

        EntityState entityState = GetComponent<EntityState>();
		if (Scenes.loadedSceneType.name != "main") {
			entityState.ChangeState("fly");
			// TimerEnd is called straight after the switch to "fly".
			entityState.TimerEnd();
		}
    }
}
