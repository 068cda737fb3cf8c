// Stand-in for Stan's IOS Native and Ultimate Mobile plugins: product lists are kept, the game service connects when the device is online; billing and sign-in are not rebuilt.
using UnityEngine;

public enum ISN_InAppPriceTier
{
	Tier1
}

public enum ISN_InAppType
{
	Consumable
}

public enum UM_InAppType
{
	Consumable
}

public enum UM_ConnectionState
{
	DISCONNECTED,
	CONNECTED
}

public class IOSProductTemplate
{
	public bool IsOpen;
	public string Id, DisplayName;
	public ISN_InAppPriceTier PriceTier;
	public ISN_InAppType ProductType;
}

public class IOSNativeSettings
{
	public static IOSNativeSettings Instance = new IOSNativeSettings();
	public List<IOSProductTemplate> InAppProducts = new List<IOSProductTemplate>();
}

public class UM_InAppProduct
{
	public bool IsOpen;
	public string id, DisplayName, Description, IOSId, AndroidId, WP8Id, AmazonId;
	public UM_InAppType Type;
	public ISN_InAppPriceTier PriceTier;
	public Texture2D Texture;
}

public class UltimateMobileSettings
{
	public static UltimateMobileSettings Instance = new UltimateMobileSettings();
	public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

	public void AddProduct(UM_InAppProduct product)
	{
		InAppProducts.Add(product);
	}
}

public class UM_GameServiceManager
{
	public static UM_GameServiceManager Instance = new UM_GameServiceManager();
	public UM_ConnectionState ConnectionSate;

	/// <summary>
	/// Decided at once from reachability here; the plugin itself connects to the platform's game
	/// service and reports later.
	/// </summary>
	public void Connect()
	{
		ConnectionSate = Application.internetReachability == NetworkReachability.NotReachable ? UM_ConnectionState.DISCONNECTED : UM_ConnectionState.CONNECTED;
	}

	/// <summary>
	/// Only logs; the plugin opens the platform's leaderboard screen.
	/// </summary>
	public void ShowLeaderBoardsUI()
	{
		Debug.Log("Shown UI: LeaderBoards");
	}

	public void ShowAchievementsUI()
	{
		Debug.Log("Shown UI: Achievements");
	}
}
