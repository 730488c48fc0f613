/*
 * Keeps the sound and music flags in PlayerPrefs, reading them on Awake and writing them in Setup.
 * PlaySound only logs the name of a listed sound while sound is on.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
	public string[] sounds;

	public static bool soundEnabled = true;
	public static bool musicEnabled = true;

	public static Sound instance;

	void Awake()
	{
		instance = this;
		// Anything but "off", including a missing key, counts as on.
		soundEnabled = PlayerPrefs.GetString("SOUND") != "off";
		musicEnabled = PlayerPrefs.GetString("MUSIC") != "off";
	}

	// Keeps the two flags
	public static void Setup()
	{
		PlayerPrefs.SetString("SOUND", soundEnabled ? "on" : "off");
		PlayerPrefs.SetString("MUSIC", musicEnabled ? "on" : "off");
		Console.Log("Sound " + (soundEnabled ? "on" : "off") + ", music " + (musicEnabled && soundEnabled ? "on" : "off"));
	}

	// A sound that is not there is passed over
	public static void PlaySound(string name, float delay = 0)
	{
		if (!soundEnabled || System.Array.IndexOf(instance.sounds, name) < 0) return;
		Console.Log("Sound " + name);
	}
}
