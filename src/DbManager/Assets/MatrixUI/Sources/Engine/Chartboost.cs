/*
 * Wraps the Chartboost Android plugin for interstitial and more-apps ads. Start subscribes this
 * instance's handlers to the plugin's cache, fail and finish events, then initializes with the
 * Android id and signature. The static Load and LoadMore request caching, and Display and
 * DisplayMore show the ad. The cache handlers set the static loaded and loadedMore flags, which
 * the fail and finish handlers leave unchanged.
 */
using UnityEngine;

public class Chartboost : MonoBehaviour
{
	/// <summary>
	/// Set true by didCacheInterstitialEvent when an interstitial has been cached.
	/// </summary>
	public static bool loaded = false;
	public static bool loadedMore;
	
	public string androidAppId;
	public string androidAppSignature;
	public string iphoneAppId;
	public string iphoneAppSignature;

	void Start()
	{
		Console.Log("Chartboost - init");
		// Each time Start runs, another set of handlers is added to these static events.
		ChartboostAndroidManager.didFailToCacheInterstitialEvent += didFailToLoadInterstitialEvent;
		ChartboostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
		ChartboostAndroidManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		ChartboostAndroidManager.didFailToCacheMoreAppsEvent += didFailToLoadMoreAppsEvent;
		ChartboostAndroidManager.didFinishMoreAppsEvent += didFinishMoreAppsEvent;
		ChartboostAndroidManager.didCacheMoreAppsEvent += didCacheMoreAppsEvent;
		ChartboostAndroid.init( androidAppId, androidAppSignature );
	}

	#region Interstitial

	public static void Load()
	{
		Console.Log( "Chartboost - load interstital" );
		// Requests caching only when no interstitial is cached yet, passing null as the location.
		if( !ChartboostAndroid.hasCachedInterstitial( null ) ) ChartboostAndroid.cacheInterstitial( null );
	}
	
	public static void Display()
	{
		Console.Log("Chartboost - dsplay");
		// Shows the interstitial without checking loaded; callers can read Chartboost.loaded
		// first.
		ChartboostAndroid.showInterstitial( null );
	}
	
	void didCacheInterstitialEvent( string location )
	{
		Console.Log( "Chartboost - didCacheInterstitialEvent: " + location );
		loaded = true;
	}
	
	void didFailToLoadInterstitialEvent( string location )
	{
		Console.Log( "Chartboost - didFailToLoadInterstitialEvent: " + location );
	}
	
	void didFinishInterstitialEvent( string param )
	{
		Console.Log( "Chartboost - didFinishInterstitialEvent: " + param );
	}

	#endregion

    #region More

    public static void LoadMore()
    {
        Console.Log( "Chartboost - load more" );
        // Same guard as Load: caching is requested only when no more-apps page is cached.
        if( !ChartboostAndroid.hasCachedMoreApps() ) ChartboostAndroid.cacheMoreApps();
    }

    public static void DisplayMore()
    {
		Console.Log("Chartboost - display more");
        ChartboostAndroid.showMoreApps();
    }

    void didCacheMoreAppsEvent()
    {
        Console.Log( "Chartboost - didCacheMoreAppsEvent" );
        loadedMore = true;
    }

    void didFailToLoadMoreAppsEvent()
    {
        Console.Log( "didFailToLoadMoreAppsEvent" );
    }

    void didFinishMoreAppsEvent( string param )
    {
        Console.Log( "Chartboost - didFinishMoreAppsEvent: " + param );
    }
    
    #endregion
}
