/*
 * Plays the screen-switch transition. Show sets the loading icon, or the default one, and plays
 * the "switch" animation forward at double speed. Hide plays it backward from its end and sets the
 * camera's zoom target to 150. Update turns the GUITexture off and clears the icon once play is
 * off and the animation has stopped. While play is on, OnGUI draws the icon as a 160×160 square
 * centred on the scaled screen.
 */
using UnityEngine;

public class GuiChangeScreen : MonoBehaviour
{
    public Texture2D defaultLoadingTexture;
    public Texture2D loadingTexture;

    public static bool play = false;

    public static GuiChangeScreen instance = null;
	
	void Awake () {
        instance = this;
	}
	
	// Update is called once per frame
	void Update () {
        if (!play && !animation.isPlaying)
        {
            instance.guiTexture.enabled = false;
            loadingTexture = null;
        }
	}

    void OnGUI() {
        if(!play || loadingTexture == null)
            return;
        GuiScale.Scale();

        GUI.DrawTexture(new Rect(GuiScale.width / 2 - 80, GuiScale.height / 2 - 80, 160, 160), loadingTexture);
    }
	
	public static void Show(Texture2D loadingIcon) {
        if (loadingIcon != null)
            instance.loadingTexture = loadingIcon;
        else
            instance.loadingTexture = instance.defaultLoadingTexture;
        play = true;
		instance.guiTexture.enabled = true;
        instance.animation["switch"].time = 0;
        instance.animation["switch"].speed = 2.0f;
		instance.animation.Play("switch");
	}
	
	public static void Hide() {
		instance.guiTexture.enabled = true;
        // Starting at the clip's length with speed -1 runs the transition in reverse at normal
        // speed.
        instance.animation["switch"].time = instance.animation["switch"].length;
        instance.animation["switch"].speed = -1.0f;
        instance.animation.Play("switch");
		play = false;
        IsoCameraZoom.instance.lerpZoom = 150.0f;
	}
}
