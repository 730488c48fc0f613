/*
 * Plays the dragon's takeoff with the player seated and then requests the chosen scene.
 */
using UnityEngine;
using System.Collections;

public class DragonFly : MonoBehaviour
{
	public Camera cam;
	public string requiredStateName;
	public Material skyStorm;
	
	public void OnFly(string sceneName) {
		StartCoroutine(StartFly(sceneName));
	}
	
	public IEnumerator StartFly(string sceneName) {
		ControlSelector.Hide();
		yield return new WaitForFixedUpdate();
		
		animation.Play("fly");		
		StartCoroutine(PlayerCharacter.Sit("DragonSit", "fly"));
		
		float timer = 2.5f;
		Vector3 position = transform.position;
		Quaternion rotation = transform.rotation;

		// Over 2.5 s forward speed rises from 7.5 toward 10 units per second while the pitch rate
		// shrinks to zero and the yaw stays at 40 degrees per second.
		while (timer > 0) {
			transform.Rotate(-Time.deltaTime * timer, -Time.deltaTime * 40, Time.deltaTime * 8);
			transform.Translate(0, 0, Time.deltaTime * (10 - timer));
			timer -= Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}

		// The scene left keeps the dragon where it stood
		transform.position = position;
		transform.rotation = rotation;
		Console.Exec("ChangeScene " + sceneName);
	}
}
