/*
 * Registers the device for Google Cloud Messaging push notifications and then with Push.io. Awake
 * stores the instance and registers unless an id is saved under NOTIFICATIONS_ID. It also
 * subscribes two handlers: on success, the id is saved and RegisterPushIO is called; on failure,
 * the saved id is cleared and registration starts again.
 */
using UnityEngine;

public class Notifications : MonoBehaviour
{
	public static string registrationId;
	public static Notifications instance;
	
	public string senderId = string.Empty;
	public string pushIOKey = string.Empty;
	
	void Awake()
	{
		instance = this;
		
		// With a saved id, only pending notifications are checked; registrationId then stays null,
		// because only the success handler sets it.
		if( PlayerPrefs.HasKey( "NOTIFICATIONS_ID" ) )
		{
			Console.Log( "Notifications - Check" );
			GoogleCloudMessaging.checkForNotifications();
		}
		else
		{
			GoogleCloudMessaging.register( instance.senderId );
		}

		GoogleCloudMessagingManager.registrationSucceededEvent += ( regId ) =>
        {
			Console.Log( "Notifications - Register" );
			
			PlayerPrefs.SetString( "NOTIFICATIONS_ID", regId );
			registrationId = regId;
			
			instance.RegisterPushIO();
		};

		GoogleCloudMessagingManager.registrationFailedEvent += ( error ) =>
        {
			Console.Log("Notifications - error: " + error);

			PlayerPrefs.DeleteKey("NOTIFICATIONS_ID");
			// Registration is retried right after each failure, with no limit on attempts.
			GoogleCloudMessaging.register( instance.senderId );
		};
	}

	public void RegisterPushIO()
	{
		// Runs as a coroutine on this component, sending the current registrationId with the
		// Push.io key.
		StartCoroutine( GoogleCloudMessaging.registerDeviceWithPushIO( registrationId, instance.pushIOKey, null, ( bool didSucceed, string error ) => 
		{
			if( didSucceed )
			{
				Console.Log( "Push.io - registration successful" );
			}
			else
			{
				Console.Log( "Push.io registration failed: " + error );
			}
		}));
	}
}
