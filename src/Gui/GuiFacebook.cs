/*
 * A Facebook window shows the signed-in user id and a button that opens the group page. Depending
 * on FB state it adds a loading label, a login button, or the invite, screenshot and logout
 * buttons. It ends with the last FB error message. OpenFacebookPage is static and reads both URLs
 * from the shared instance set in Awake.
 */
using UnityEngine;

public class GuiFacebook : GuiWindow {

	public	string	facebookFullURL;
	public	string	facebookShortURL;
	public Texture2D groupIcon;
	public Texture2D inviteIcon;
	public Texture2D screenshotIcon;
	public static GuiFacebook instance;

	bool firstShow = true;

	//-------------------------------------------------------------------------------
	void Awake() {
		instance = this;
	}

	//-------------------------------------------------------------------------------
	void OnGUI() {
		if(!display) {
			return;
		}

		// firstShow only turns false once FB reports loading; nothing else here reads it.
		if(firstShow && FB.loading) {
			firstShow = false;
		}
		Wnd(OnWnd);
	}

	//-------------------------------------------------------------------------------
	void OnWnd(int windowID) {
		WndTitle("FACEBOOK_TITLE");
		GUILayout.BeginVertical();
		if(FB.logined && FB.userId != string.Empty) {
			GUILayout.Label(FB.userId);
		}
		if(GUILayout.Button(new GUIContent(Language.GetValue("FACEBOOK_GROUP_BUTTON"), groupIcon))) {
			OpenFacebookPage();
		}
		if(FB.loading) {
			GUILayout.Label(Language.GetValue("FACEBOOK_LOADING"));
		}
		else if(!FB.logined) {
			if(GUILayout.Button(Language.GetValue("FACEBOOK_LOGIN_BUTTON"))) {

					FB.Login();
			}
		}
		else {
			if(GUILayout.Button(new GUIContent(Language.GetValue("FACEBOOK_INVITE_BUTTON"), inviteIcon))) {
				FBPublish.InviteFriends();
			}
			if(GUILayout.Button(new GUIContent(Language.GetValue("FACEBOOK_SCREENSHOT_BUTTON"), screenshotIcon))) {
				// The window is hidden before FBPublish.Screenshot is called.
				Display(false);
				FBPublish.Screenshot();
			}
			if(GUILayout.Button(Language.GetValue("FACEBOOK_LOGOUT_BUTTON"))) {
				FB.Logout();
			}
		}
		if (FB.lastError != null && FB.lastError.message != null) {
						GUILayout.Label (FB.lastError.message);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		EndWndScroll();
	}

	//-------------------------------------------------------------------------------
	public static void OpenFacebookPage() {
		// Opens the short URL first. The full URL is opened as well when no more than 1 second of
		// level time has passed since that first call.
		float time = Time.timeSinceLevelLoad;
		Application.OpenURL(instance.facebookShortURL);

		// wait 1 second for detect if app was installed
		if(Time.timeSinceLevelLoad - time <= 1.0f) {
			Application.OpenURL(instance.facebookFullURL);
		}
	}
}
