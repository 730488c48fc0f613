/*
 * Asks the player to like the game, and remembers the answer in PlayerPrefs under the key "liked".
 */
using UnityEngine;

public class GameLike : MonoBehaviour
{	
	public string googlePlayURL = string.Empty;
	public string iOSURL = string.Empty;
	public Texture2D likePicture;
	
	public static bool liked = false;
	
	public static GameLike instance;

	private void Awake()
	{
		instance = this;

		// Only the presence of the key matters, not its stored value.
		if (PlayerPrefs.HasKey("liked")) liked = true;
	}
	
	public static void Display() {
		GuiDialog.YesNoDialog("DIALOG_LIKE_TITLE", "DIALOG_LIKE", instance.likePicture, OnLikeAnswer);
	}

	public static void OnLikeAnswer(bool answer) {
		if (answer) {
			PlayerPrefs.SetInt("liked", 1);
			liked = true;
			// A yes answer opens googlePlayURL.
			Application.OpenURL(instance.googlePlayURL);
		}
	}
}
