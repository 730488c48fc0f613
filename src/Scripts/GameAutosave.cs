/*
 * Saves the profile on a timer. Update advances a shared static counter, and once it passes timer
 * seconds it calls SaveNow every frame until a save passes all the guards and resets the counter
 * to zero.
 */
using UnityEngine;

public class GameAutosave : MonoBehaviour
{
    public static GameAutosave instance;
    public bool enableSave = true;
    public bool enableAutosave = true;
    public float timer = 10;
    public float minTime = 5;

	public static bool allowSaveNow = false;
	
	static float currentTimer = 0;

    // Instance
    private void Awake()
    {
        instance = this;

        if (Application.isEditor) enableAutosave = false;
    }
	
    // Update
    private void Update()
    {
        // With timer 10, the counter stops at just over 10 s and SaveNow is retried each frame
        // while any guard refuses.
        if (currentTimer > timer) {
            if (enableAutosave) SaveNow();
        }
        else currentTimer += Time.deltaTime;
		
		// allowSaveNow is true only after more than minTime seconds since the last successful
		// save.
		if (currentTimer > minTime) allowSaveNow = true;
		else allowSaveNow = false;
    }

    // Save
    public static void SaveNow()
    {
        // Guards run in order, and any one of them skips the save and leaves the counter running.
        if (!instance.enableSave) return;
        if (!Game.loaded) return;
		if (Scenes.loadNow) return;
		
		// Try save sece type
		if (Scenes.loadedSceneType == null) return;

        // Scene type dependency save
		if (Scenes.loadedSceneType != null && !Scenes.loadedSceneType.allowSave) return;

        if (!GuiWindow.CanDisplay()) return;
        if (ControlMoveTarget.enable) return;
        if (GameDrop.instance.dropNow) return;
		
        Profile.Save();

        currentTimer = 0;
    }
}
