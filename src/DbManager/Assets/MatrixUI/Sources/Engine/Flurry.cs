/*
 * Starts a Flurry Android session on Awake with the Android key. DisplayAd fetches an end-card ad
 * for the "default" space, and the ad is shown when the plugin raises adAvailableForSpaceEvent.
 * Save only writes a log line.
 */
using UnityEngine;

public class Flurry : MonoBehaviour
{
	public string androidApplicationKey = string.Empty;
	public string iphoneApplicationKey = string.Empty;
	
	void Awake() 
	{
		Console.Log("Flurry - start session");

		FlurryAndroid.onStartSession( androidApplicationKey, false, false, false );
	}

    public static void Save()
    {
        Console.Log( "Flurry - end session" );
    }
	
	public static void DisplayAd()
	{
		Console.Log("Flurry - fetch ad");
		// Removing each static handler before adding it keeps one subscription, however often
		// DisplayAd is called.
		FlurryAndroidManager.adAvailableForSpaceEvent -= adAvailableForSpaceEvent;
		FlurryAndroidManager.adAvailableForSpaceEvent += adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent -= adNotAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent += adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onRenderFailedEvent -= onRenderFailedEvent;
		FlurryAndroidManager.onRenderFailedEvent += onRenderFailedEvent;
		FlurryAndroid.fetchAdsForSpace( "default", FlurryAdPlacement.EndCard );
		
		// Only checks availability; the display itself happens in adAvailableForSpaceEvent.
		FlurryAndroid.checkIfAdIsAvailable( "default", FlurryAdPlacement.EndCard, 1000 );
	}
	
	static void adAvailableForSpaceEvent( string adSpace )
	{
		Console.Log( "Flurry - display ad: " + adSpace );

        FlurryAndroid.displayAd( adSpace, FlurryAdPlacement.EndCard , 1000 );
	}

	static void adNotAvailableForSpaceEvent( string adSpace )
	{
		Console.Log( "Flurry - ad not available: " + adSpace );
	}

	static void onRenderFailedEvent( string adSpace )
	{
		Console.Log( "Flurry - ad render failed: " + adSpace );
	}
}
