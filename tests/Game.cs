using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh device and services, then the scenes the start builds
static class Game
{
	/// <summary>
	/// Every manager singleton and all prefs are replaced, so no test sees state from an earlier
	/// one; the shared static state is also why the assembly turns off test parallelization.
	/// </summary>
	public static void Reset()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		Application.systemLanguage = SystemLanguage.English;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		GameManager.Instance = new GameManager();
		AdMobMediationManager.Instance = new AdMobMediationManager();
		UM_GameServiceManager.Instance = new UM_GameServiceManager();
		NetworkManager.Instance = new NetworkManager();
		MoreGameManager.Instance = new MoreGameManager();
		GameCloudSaveManager.Instance = new GameCloudSaveManager();
		Scenes.Register();
	}

	public static void Frames(int count)
	{
		for (int frame = 0; frame < count; frame++)
		{
			EngineHost.Frame(Scenes.FrameTime);
		}
	}

	public static void RunUntil(Func<bool> done)
	{
		// Stops after 1000 frames, so a condition that never comes true fails the assert instead
		// of hanging.
		for (int frame = 0; frame < 1000 && !done(); frame++)
		{
			Frames(1);
		}
		Assert.True(done());
	}

	// From 0_Intro to the lobby on a fresh device: setup runs first, afterData once the game data is loaded
	public static MainLobbyController Boot(Action setup = null, Action afterData = null)
	{
		Reset();
		setup?.Invoke();
		// The intro replaces the data instance, so waiting for a different one works on a second
		// boot too.
		GameDataBase before = GameDataBase.GetInstance();
		SceneManager.LoadScene("0_Intro");
		RunUntil(() => GameDataBase.GetInstance() != before);
		afterData?.Invoke();
		RunUntil(() => EngineHost.sceneName == "1_Lobby");
		return UnityEngine.Object.FindObjectOfType<MainLobbyController>();
	}

	// The lobby loaded again, as when the player comes back
	public static MainLobbyController Lobby()
	{
		SceneManager.LoadScene("1_Lobby");
		// One frame lets the reloaded lobby run its start code before it is looked up.
		Frames(1);
		return UnityEngine.Object.FindObjectOfType<MainLobbyController>();
	}

	public static PopupDialogController Popup()
	{
		return UnityEngine.Object.FindObjectOfType<PopupDialogController>();
	}

	public static string PopupText()
	{
		return Popup().messageLabel.text;
	}

	public static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}
}
