// Stand-ins of the Prime31 plugins for Android: Facebook (a plain local session, kept across a restart),
// Chartboost (an ad that caches and shows), Flurry (prints the events it is given) and Google Cloud
// Messaging with Push.io (registration succeeds with a local id). No network is reached; answers come a
// frame later, as the plugins' callbacks do.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Runs a plugin callback on a later frame.
public class PluginCallback : MonoBehaviour
{
	public static void Later(Action action) { GameObject go = new GameObject("PluginCallback"); go.AddComponent<PluginCallback>().StartCoroutine(Run(go, action)); }
	static IEnumerator Run(GameObject go, Action action) { yield return new WaitForEndOfFrame(); action(); Destroy(go); }
}

namespace Prime31
{
	public enum HTTPVerb { GET, POST, DELETE }
	public enum FacebookSessionDefaultAudience { None, OnlyMe, Friends, Everyone }
	public class P31Error { public string message { get; set; } }

	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<P31Error> reauthorizationFailedEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<P31Error> shareDialogFailedEvent;
		public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;
		internal static void SessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
		internal static void ReauthorizationFailed(string message) { if (reauthorizationFailedEvent != null) reauthorizationFailedEvent(new P31Error { message = message }); }
		internal static void Reauthorized() { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }
	}

	// The session is local: login opens it with the asked permissions, logout closes it. As the SDK keeps its
	// token on the device, the session and its permissions are kept (in PlayerPrefs) across a restart.
	public static class FacebookAndroid
	{
		const string sessionKey = "FACEBOOK_STAND_IN_SESSION";
		internal static bool open { get { return PlayerPrefs.HasKey(sessionKey); } }
		static void Keep(string[] asked) { PlayerPrefs.SetString(sessionKey, PlayerPrefs.GetString(sessionKey) + "," + string.Join(",", asked)); }
		public static void init(bool printKeyHash) { Debug.Log("Facebook stand-in: init"); }
		public static bool isSessionValid() { return open; }
		public static void loginWithReadPermissions(string[] asked)
		{
			Keep(asked);
			PluginCallback.Later(FacebookManager.SessionOpened);
		}
		public static void reauthorizeWithPublishPermissions(string[] asked, FacebookSessionDefaultAudience audience)
		{
			if (!open) { PluginCallback.Later(() => FacebookManager.ReauthorizationFailed("The session is closed")); return; }
			Keep(asked);
			PluginCallback.Later(FacebookManager.Reauthorized);
		}
		public static List<object> getSessionPermissions() { return new List<object>(PlayerPrefs.GetString(sessionKey).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)); }
		public static void logout() { PlayerPrefs.DeleteKey(sessionKey); }
		// The dialog is printed; it needs an open session
		public static void showDialog(string dialogType, Dictionary<string, string> options)
		{
			Debug.Log(open ? "Facebook stand-in: " + dialogType + " dialog " + string.Join(", ", options.Values) : "Facebook stand-in: no session for " + dialogType);
		}
	}

	public class Facebook
	{
		public static Facebook instance { get; } = new Facebook();
		// "me" answers the signed-in user's email, from the FACEBOOK_EMAIL setting.
		public void graphRequest(string path, HTTPVerb verb, Action<string, object> completion)
		{
			PluginCallback.Later(() =>
			{
				if (!FacebookAndroid.open || path != "me") { completion("no session", null); return; }
				completion(null, new Dictionary<string, object> { { "email", Environment.GetEnvironmentVariable("FACEBOOK_EMAIL") ?? "player@localhost" } });
			});
		}
		// Posted to nobody: kept only with the publish permission of an open session
		public void postImage(byte[] image, string message, Action<string, object> completion)
		{
			PluginCallback.Later(() =>
			{
				if (!FacebookAndroid.open || !FacebookAndroid.getSessionPermissions().Contains("publish_actions")) { completion("no publish permission", null); return; }
				Debug.Log("Facebook stand-in: posted a " + image.Length + " byte image: " + message);
				completion(null, "posted");
			});
		}
	}
}

public static class ChartboostAndroidManager
{
	public static event Action<string> didFailToCacheInterstitialEvent;
	public static event Action<string> didFinishInterstitialEvent;
	public static event Action<string> didCacheInterstitialEvent;
	public static event Action didFailToCacheMoreAppsEvent;
	public static event Action<string> didFinishMoreAppsEvent;
	public static event Action didCacheMoreAppsEvent;
	internal static void Cached(bool more) { if (more) { if (didCacheMoreAppsEvent != null) didCacheMoreAppsEvent(); } else if (didCacheInterstitialEvent != null) didCacheInterstitialEvent("Default"); }
	internal static void Finished(bool more) { if (more) { if (didFinishMoreAppsEvent != null) didFinishMoreAppsEvent("dismiss"); } else if (didFinishInterstitialEvent != null) didFinishInterstitialEvent("dismiss"); }
}

// An ad that caches, then shows once (printed).
public static class ChartboostAndroid
{
	static bool interstitial, moreApps;
	public static void init(string appId, string appSignature) { Debug.Log("Chartboost stand-in: init " + appId); }
	public static bool hasCachedInterstitial(string location) { return interstitial; }
	public static void cacheInterstitial(string location) { PluginCallback.Later(() => { interstitial = true; ChartboostAndroidManager.Cached(false); }); }
	public static void showInterstitial(string location)
	{
		if (!interstitial) return;
		interstitial = false;
		Debug.Log("Chartboost stand-in: showing the interstitial ad");
		PluginCallback.Later(() => ChartboostAndroidManager.Finished(false));
	}
	public static bool hasCachedMoreApps() { return moreApps; }
	public static void cacheMoreApps() { PluginCallback.Later(() => { moreApps = true; ChartboostAndroidManager.Cached(true); }); }
	public static void showMoreApps() { moreApps = false; Debug.Log("Chartboost stand-in: showing more apps"); PluginCallback.Later(() => ChartboostAndroidManager.Finished(true)); }
}

public enum FlurryAdPlacement { BannerBottom, BannerTop, FullScreen, EndCard }

public static class FlurryAndroidManager
{
	public static event Action<string> adAvailableForSpaceEvent;
	public static event Action<string> adNotAvailableForSpaceEvent;
	public static event Action<string> onRenderFailedEvent;
	internal static void NotAvailable(string space) { if (adNotAvailableForSpaceEvent != null) adNotAvailableForSpaceEvent(space); }
}

// Prints the events it is given; it serves no ads.
public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool a, bool b, bool c) { Debug.Log("Flurry stand-in: session started"); }
	public static void fetchAdsForSpace(string space, FlurryAdPlacement placement) { }
	public static void checkIfAdIsAvailable(string space, FlurryAdPlacement placement, long timeout) { PluginCallback.Later(() => FlurryAndroidManager.NotAvailable(space)); }
	public static void displayAd(string space, FlurryAdPlacement placement, long timeout) { }
	public static void logEvent(string name, Dictionary<string, string> parameters)
	{
		List<string> p = new List<string>();
		foreach (KeyValuePair<string, string> kv in parameters) p.Add(kv.Key + "=" + kv.Value);
		Debug.Log("Flurry event: " + name + " " + string.Join(" ", p));
	}
}

public static class GoogleCloudMessagingManager
{
	public static event Action<string> registrationSucceededEvent;
	public static event Action<string> registrationFailedEvent;
	internal static void Registered(string id) { if (registrationSucceededEvent != null) registrationSucceededEvent(id); }
}

// Registration succeeds with a local id; Push.io registration succeeds.
public static class GoogleCloudMessaging
{
	public static void checkForNotifications() { Debug.Log("Push stand-in: no notifications"); }
	public static void register(string senderId) { PluginCallback.Later(() => GoogleCloudMessagingManager.Registered("local-" + senderId + "-" + Environment.MachineName)); }
	public static IEnumerator registerDeviceWithPushIO(string deviceId, string apiKey, List<string> categories, Action<bool, string> completion)
	{
		yield return new WaitForEndOfFrame();
		completion(deviceId != null, deviceId != null ? null : "no device id");
	}
}
