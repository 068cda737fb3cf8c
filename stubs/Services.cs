// Stand-ins for the services the game talks to (ads, billing, sign-in, platform SDKs, the maker's other games, cloud save, the game server, the device): nothing leaves this machine.
using System.Collections;
using System.Reflection;
using UnityEngine;

public class AdMobMediationManager
{
	public static AdMobMediationManager Instance = new AdMobMediationManager();
	public bool isRewardVideoLoaded, isBannerShown;

	public enum AdsResult
	{
		Rewarded,
		Closed,
		Failed
	}

	public void Initialize()
	{
	}

	public void CheckLoadReward()
	{
		isRewardVideoLoaded = Application.internetReachability != NetworkReachability.NotReachable;
	}

	public void LoadBanner()
	{
		isBannerShown = true;
	}

	public void DestroyBanner()
	{
		isBannerShown = false;
	}

	public void ShowInterstitial(Action closed)
	{
		Debug.Log("Ad: interstitial");
		closed();
	}

	// A loaded video is watched to the end; without one the ad fails
	public void ShowRewardBasedVideo(Action<AdsResult, string> result, Action setLoading)
	{
		AdsResult shown = isRewardVideoLoaded ? AdsResult.Rewarded : AdsResult.Failed;
		isRewardVideoLoaded = false;
		result(shown, shown.ToString());
	}
}

// Billing: nothing is ever paid here
public class VelrovoIABManager
{
	public static VelrovoIABManager Instance = new VelrovoIABManager();

	public void Initialize()
	{
	}
}

public class LoginManager
{
	public static LoginManager Instance = new LoginManager();

	public void Initialize()
	{
	}

	public void LoginCheck(GameObject loadingPanel, GameObject target, string method, bool showPopup)
	{
		UM_GameServiceManager.Instance.Connect();
		target.SendMessage(method);
	}
}

public class SocialManager
{
	public static SocialManager Instance = new SocialManager();

	public void Initialize()
	{
	}
}

public class ExtraSDKManager
{
	public static ExtraSDKManager Instance = new ExtraSDKManager();

	public void Initialize()
	{
	}

	public void Release()
	{
	}
}

public class PlatformToolsManager
{
	public static PlatformToolsManager Instance = new PlatformToolsManager();
	public string clientVersion, storePageURL = "market://search?q=pub:belbetec";
	public int clientVersionCode;

	// The version is the running program's
	public void Initialize()
	{
		Version version = Assembly.GetEntryAssembly().GetName().Version;
		clientVersion = version.ToString(3);
		clientVersionCode = version.Revision;
	}

	public void OpenMoregame()
	{
		Application.OpenURL(storePageURL);
	}
}

// The maker's other games come from a server that is not here
public class MoreGameManager
{
	public static MoreGameManager Instance = new MoreGameManager();
	public List<string> moreGamePackages = new List<string>();

	public IEnumerator Initialize()
	{
		yield break;
	}
}

public class GameCloudSaveManager
{
	public static GameCloudSaveManager Instance = new GameCloudSaveManager();
	public string cloudCopy;

	// Keeps a copy of PlayerPrefs when the game service is connected
	public void SaveToCloud(GameObject target, string method, bool sendResult)
	{
		bool saved = UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED;
		if (saved)
		{
			cloudCopy = File.ReadAllText(PlayerPrefs.path);
		}
		target.SendMessage(method, sendResult ? (saved ? "Cloud save done." : "Cloud save failed.") : null);
	}
}

public class NetworkManager
{
	public static NetworkManager Instance = new NetworkManager();
	public bool isConnected, isMyTurn;

	public void SendChangeWeapon(int bulletIndex)
	{
		Debug.Log("Network: change weapon " + bulletIndex);
	}

	public void LeaveRoom()
	{
		Debug.Log("Network: leave room");
	}
}

public static class Vibration
{
	public static void Vibrate(long milliseconds)
	{
		Debug.Log("Vibrate " + milliseconds + " ms");
	}
}
