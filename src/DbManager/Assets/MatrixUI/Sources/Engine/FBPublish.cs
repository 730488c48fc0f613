/*
 * Sends a Facebook friend invite dialog or posts a screenshot, each through Publish, which runs
 * the post at once when FB.publish is set and otherwise hands it to FB.LoginPublish. The
 * screenshot coroutine runs on Game.instance, reads the whole screen into a texture and posts it
 * as PNG.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

// Invites and screenshots go out with the publish permission, asked for first when missing
public static class FBPublish
{
	public static void InviteFriends()
	{
		Publish(() => FacebookAndroid.showDialog("apprequests", new Dictionary<string, string> { { "message", Language.GetValue("FACEBOOK_INVITE_MESSAGE") } }));
	}

	public static void Screenshot()
	{
		Publish(() => Game.instance.StartCoroutine(PostScreenshot()));
	}

	static void Publish(CallbackVoid post)
	{
		if (FB.publish) post();
		else FB.LoginPublish(post);
	}

	static IEnumerator PostScreenshot()
	{
		// ReadPixels reads the current render target, so it has to wait until the frame has
		// finished rendering or the image would be incomplete.
		yield return new WaitForEndOfFrame();
		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		Facebook.instance.postImage(screenshot.EncodeToPNG(), Language.GetValue("FACEBOOK_SCREENSHOT_MESSAGE"), (string error, object result) => {
			Console.Log(error == null ? "Facebook - screenshot posted" : "Facebook - screenshot error: " + error);
		});
		// EncodeToPNG has already copied the pixels into a byte array, so the texture can go
		// before the post completes.
		Object.Destroy(screenshot);
	}
}
