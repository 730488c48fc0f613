/*
 * Holds GUI state shared by the other panels. Awake caches named skin styles into statics that
 * other windows read. display is a global switch that their OnGUI handlers check. Each LateUpdate
 * compares the screen size with the last frame; when it changed, it broadcasts OnResize to this
 * object's children and fires ResizeEvent.
 */
using UnityEngine;

public class Gui : MonoBehaviour
{
    public GUISkin skin;
	public Texture2D agreeButtonTexture;
	public Texture2D cancelButtonTexture;

	public static GUIStyle wndTitleStyle = null;
	public static GUIStyle modalBackgroundStyle = null;
	public static GUIStyle closeButtonStyle = null;
    public static GUIStyle boxStyle = null;
	public static GUIStyle transparentStyle = null;
	
	public static bool isActive = false;

    public static bool display = false;

    Vector2 lastScreenSize;

    public static CallbackVoid ResizeEvent;


    public static Gui instance;

    void Awake() {
        instance = this;
		boxStyle = skin.GetStyle("Box");
		wndTitleStyle = skin.GetStyle("Window Title");
		modalBackgroundStyle = skin.GetStyle("Modal Background");
		closeButtonStyle = skin.GetStyle("Close Button");
		transparentStyle = skin.GetStyle("Transparent");
    }

    public static void Display(bool newDisplay = true)
    {
        display = newDisplay;
    }
	
	// Update is called once per frame
	void LateUpdate () {
        CheckScreenResized();
		// isActive is cleared at the end of every frame.
		isActive = false;
	}
	
	void CheckScreenResized() {
		// lastScreenSize starts at zero, so the first frame always counts as a resize and lays out
		// the panels.
		if (lastScreenSize.x != Screen.width || lastScreenSize.y != Screen.height) {
			BroadcastMessage("OnResize");
            if (ResizeEvent != null)
                ResizeEvent();
		}

        lastScreenSize.x = Screen.width;
        lastScreenSize.y = Screen.height;
    }
}
