/*
 * Static state that every scene reads and writes, plus a resource loader with an optional per-path
 * cache and small device lookups for language and region.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// What the scenes share
public static class Common
{
	public static InGameManager InGameManager;
	public static UserInfo mainUserInfo;
	public static string userCountryCode;
	public static bool isRandomShowedMainMenu;
	public static StageData singleModeData;
	public static StageData nowStageData;
	public static float defaultFlyBulletSpeed = 100.0f;

	static Dictionary<string, Object> resourceCache = new Dictionary<string, Object>();

	public static Object ResourceLoad(string path, FileType fileType, bool isCache)
	{
		Object resource;
		// A cached path returns its stored object whatever isCache says; fileType plays no part in
		// loading.
		if (!resourceCache.TryGetValue(path, out resource))
		{
			// Loads as a GameObject, and a failed load with isCache still caches null, so later
			// calls return null until ResourceUnload.
			resource = Resources.Load<GameObject>(path);
			if (isCache)
			{
				resourceCache[path] = resource;
			}
		}
		return resource;
	}

	public static void ResourceUnload(string path)
	{
		// Only forgets the cache entry; the loaded object itself is left alone.
		resourceCache.Remove(path);
	}

	public static SystemLanguage GetSystemLanguage()
	{
		return Application.systemLanguage;
	}

	public static string GetDeviceLangByAds()
	{
		// Korean gives "kr"; every other language gives "en".
		return GetSystemLanguage() == SystemLanguage.Korean ? "kr" : "en";
	}

	// From the device region
	public static void GetCountryCode()
	{
		// RegionInfo.CurrentRegion follows the current culture, so this gives codes such as "US".
		userCountryCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}
}
