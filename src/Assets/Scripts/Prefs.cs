/*
 * Wraps PlayerPrefs and stores booleans as the ints 1 and 0. On a first run it turns vibration on.
 */
using UnityEngine;

// The game's saved values, over PlayerPrefs
public static class Prefs
{
	// Defaults of a first run
	public static void Initialize()
	{
		// An existing vibrate choice, even false, is left as it is.
		if (!PlayerPrefs.HasKey(PrefsKeys.Vibrate))
		{
			SetBoolean(PrefsKeys.Vibrate, true);
		}
	}

	public static bool GetBoolean(string key, bool defaultValue)
	{
		// Any stored int other than 1 reads as false; for example, 2 gives false.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBoolean(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
