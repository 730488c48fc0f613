/*
 * Shows a quit confirmation on Escape. Quit flushes Flurry, attempts an autosave and then exits,
 * waiting one frame between steps.
 */
using UnityEngine;
using System.Collections;

public class GameQuit : MonoBehaviour
{
	public Texture2D quitPicture;
	
	public static GameQuit instance;
	
	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		// GetKey is true for every frame the key is held, so Dialog is called repeatedly while
		// Escape is down.
		if (Input.GetKey(KeyCode.Escape)) Dialog();
	}
	
	public static void Dialog() {
		GuiDialog.YesNoDialog("DIALOG_QUIT_TITLE", "DIALOG_QUIT", instance.quitPicture, instance.OnQuitAnswer);
	}
	
	private void OnQuitAnswer(bool answer) {
		if (answer) StartCoroutine(Quit());
	}
	
	public static IEnumerator Quit() {
		
		Console.Log("Init Game Quit");
		
		Flurry.Save();
		yield return new WaitForEndOfFrame();
		
		// The autosave still passes through all of SaveNow's guards, so it may not save.
		GameAutosave.SaveNow();
		yield return new WaitForEndOfFrame();
			
		Application.Quit();
		
		print("Quit Game");
	}
}
