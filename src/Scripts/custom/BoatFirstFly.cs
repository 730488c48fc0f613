/*
 * Scripted boat departure. A click in the required state seats the player and drives the boat
 * forward, while a timed sequence brings a storm and lightning, drops the boat and returns to the
 * main scene. Everything is restored at the end.
 */
using UnityEngine;
using System.Collections;

public class BoatFirstFly : MonoBehaviour
{
	public Camera cam;
	public string requiredStateName;
	public Material skyStorm;
	
	public void OnClick() {
        EntityState entityState = GetComponent<EntityState>();
		if (entityState) {
			// The state check applies only when an EntityState exists and requiredStateName is
			// non-empty.
			if (requiredStateName != string.Empty) {
				if (entityState.currentState.name != requiredStateName) return;
			}
		}
		
		StartCoroutine(StartFly());
		StartCoroutine(SkyFall());
		
		Control.instance.ChangeCurrentTarget(null);
    }
	
	public IEnumerator StartFly() {
		
		StartCoroutine(PlayerCharacter.Sit("BoatSit"));
		
		// No exit: the boat moves forward 2 units per second in its own space for as long as this
		// coroutine runs.
		while (true) {
			transform.Translate(0, 0, Time.deltaTime * 2);
			yield return new WaitForFixedUpdate();
		}
	}
	
	public IEnumerator SkyFall() {
		
		Gui.display = false;
		yield return new WaitForSeconds(5);
		
		// Storm
		GameObject storm = Effects.Spawn("storm", new Vector3(4, -15, 60), 0);
		// Parenting the storm to the loaded scene ties its lifetime to that scene's object.
		storm.transform.parent = Scenes.loadedScene.transform;
		
		yield return new WaitForSeconds(2);
		
		// Remove clouds
		GameObject clouds = GameObject.Find("clouds");
		// Destroy accepts a null argument, so the missing clouds object is not a problem.
		Destroy(clouds);
		
		// Change skybox
		RenderSettings.skybox = skyStorm;

		// Change camera
		GameCamera.ChangeCurrentCamera(cam);
		
		yield return new WaitForSeconds(2);
		
		// Random light effect
		float autoDestruct = 3;
		// Strikes are placed relative to the boat's current position, so they follow its movement.
		Effects.Spawn("lightning", transform.position + new Vector3(0, 2, 20), autoDestruct);
		yield return new WaitForSeconds(0.8f);
		
		Effects.Spawn("lightning", transform.position + new Vector3(0, 2, 10), autoDestruct);
		yield return new WaitForSeconds(3);
		
		Effects.Spawn("lightning", transform.position + new Vector3(0, 2, 20), autoDestruct);
		yield return new WaitForSeconds(0.4f);
		
		Effects.Spawn("lightning", transform.position + new Vector3(0, 2, 5), autoDestruct);
		yield return new WaitForSeconds(0.4f);
		
		Effects.Spawn("lightning", transform.position + new Vector3(0, 2, 5), autoDestruct);
		yield return new WaitForSeconds(0.2f);
		
		Effects.Spawn("lightning", transform.position + new Vector3(0, 2, 5), autoDestruct);
		
		// Boat fall
		StartCoroutine(Fall());
		yield return new WaitForSeconds(1);
		
		// Restore main scene
		Console.Exec("ChangeScene main,SpawnPointStart");
		
		// Restore
		GameCamera.ResetCurrentCamera();
		Destroy(storm);
		
		// StandUp ends the seated loop and re-enables control.
		PlayerCharacter.StandUp();
		Gui.display = true;
	}
	
	public IEnumerator Fall() {
		while (true) {
			transform.Translate(0, -Time.deltaTime * 2, 0);
			// The boat sinks 2 units per second while the camera rises 1 and pulls back 3 per
			// second in its own space.
			cam.transform.Translate(0, Time.deltaTime, -Time.deltaTime * 3);
			yield return new WaitForFixedUpdate();
		}
	}
}
