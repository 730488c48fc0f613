/*
 * Manages Facebook login state through the Prime31 Android plugin, using static flags. Init
 * restores the saved user id from PlayerPrefs, subscribes to the session, reauthorization and
 * share events, initializes the plugin and tries AutoLogin. A fresh login opens a session; its
 * event checks publish permissions and fetches the user's email through a "me" graph request, and
 * that email becomes userId and is saved. LoginPublish asks for publish permissions, and the
 * reauthorization events update publish, loading and lastError. A failed login or user-id lookup
 * ends in Logout, which clears the saved id and the login flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class FB : MonoBehaviour
{
	public static P31Error lastError;
	
	static string[] loginPermissions = new string[] {"email", "user_birthday", "basic_info"};
	static string[] publishPermissions = new string[] {"publish_actions", "publish_stream", "manage_friendlists"};
	public static string userId = string.Empty;
	/// <summary>
	/// PlayerPrefs key under which userId is kept between runs.
	/// </summary>
	public static string userIdPrefsName = "FacebookLoginName";
	
	public static bool inited = false;
	/// <summary>
	/// True while a login or permission request is pending; it starts true until Init finishes.
	/// </summary>
	public static bool loading = true;
	public static bool logined = false;
	public static bool publish = false;
	
    public static CallbackVoid publishCallback;

    #region Init

	public static void Init()
	{	
		Console.Log("Facebook - init");
		
		userId = PlayerPrefs.GetString(userIdPrefsName);
		
		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
        FacebookManager.shareDialogFailedEvent += shareDialogFailedEvent;
        FacebookManager.shareDialogSucceededEvent += shareDialogSucceededEvent;
		FacebookAndroid.init( true );
		AutoLogin();
		
		// Cleared after AutoLogin whatever its outcome.
		loading = false;
		inited = true;
	}

	#endregion

	#region Login

	public static void AutoLogin()
	{
		if( logined ) return;

		var isValidSession = FacebookAndroid.isSessionValid();

		// Auto-login needs both a valid plugin session and a user id saved by an earlier
		// GetUserId; if either is missing, Logout runs, which also ends the plugin session.
		if( isValidSession && userId != string.Empty )
		{
			Console.Log( "Facebook - autologined" );
			loading = false;
			logined = true;

			CheckPublishPermissions();
		}
		else
		{
			Console.Log( "Facebook - autologin error" );
			Logout();
		}
	}
	
	public static void Login()
	{
		Console.Log( "Facebook - login" );
		loading = true;
		
		FacebookAndroid.loginWithReadPermissions( loginPermissions );
	}
	
	public static void GetUserId()
	{
		// Skips the request when an id is already known, so no second graph request is made once
		// an id is set.
		if( userId != string.Empty ) return;

		Console.Log("Facebook - me Graph Request starting");

		Facebook.instance.graphRequest( "me", HTTPVerb.GET, ( string error, object obj ) =>
        {
			// The email field serves as the user id; an error, a null response or a missing email
			// logs the user out instead.
			if( error != null || obj == null ) { Logout(); return; }

            var responseData = obj as Dictionary<string, object>;
			if( !responseData.ContainsKey( "email" ) ) { Logout(); return; }
			userId = responseData["email"].ToString();
			PlayerPrefs.SetString( userIdPrefsName, userId );
			logined = true;
			loading = false;

            Console.Log( "Facebook - me Graph Request finished, usedId = " + userId );
		});
	}

	public static void LoginPublish( CallbackVoid callback = null )
	{
		Console.Log( "Facebook - login with publish permissions" );
		loading = true;

        // Invoked only by reauthorizationSucceededEvent.
        publishCallback = callback;
		FacebookAndroid.reauthorizeWithPublishPermissions( publishPermissions, FacebookSessionDefaultAudience.Everyone );
	}
	
	public static void CheckPublishPermissions()
	{
		// publish ends true only if the session holds every entry of publishPermissions; a single
		// missing permission sets it false.
		publish = true;
		foreach( string per in publishPermissions )
        {
			if( !FacebookAndroid.getSessionPermissions().Contains( per ) ) publish = false;
		}
	}

	public static void Logout()
	{
		PlayerPrefs.DeleteKey( userIdPrefsName );

		logined = false;
		publish = false;
		loading = false;
		
		userId = string.Empty;
		
		// Ends the plugin session too, so the next AutoLogin fails the isSessionValid check.
		FacebookAndroid.logout();
	}

	#endregion
	
	#region Events

	/// <summary>
	/// logined becomes true only in GetUserId's callback, so when a userId is already stored this
	/// handler does not set it.
	/// </summary>
	public static void sessionOpenedEvent()
	{
		Console.Log("Facebook - successfully logged");

		CheckPublishPermissions();

		GetUserId();
		
		lastError = null;
	}

	public static void loginFailedEvent( P31Error error )
	{
		Console.Log("Facebook login failed: " + error.message);
        Logout();
	}

	public static void reauthorizationSucceededEvent()
	{
		Console.Log("reauthorizationSucceededEvent");

        CheckPublishPermissions();
		loading = false;
		
		lastError = null;
		
		// Runs after the flags are updated, so the callback sees the new value of publish.
		if( publishCallback != null ) publishCallback();
	}

	public static void reauthorizationFailedEvent( P31Error error )
	{
		Console.Log("reauthorizationFailedEvent: " + error.message);

		publish = false;
		loading = false;
		
		lastError = error;
	}

    public static void shareDialogFailedEvent( P31Error error )
    {
        Console.Log( "shareDialogFailedEvent: " + error.message );
    }

    public static void shareDialogSucceededEvent( Dictionary<string,object> dict )
    {
        Console.Log( "shareDialogSucceededEvent" );
    }

    #endregion
}
