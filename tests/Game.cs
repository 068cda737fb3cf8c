using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh device and services, then the scenes the start builds
static class Game
{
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
		Scenes.Register();
	}

	public static void RunUntil(Func<bool> done)
	{
		for (int frame = 0; frame < 1000 && !done(); frame++)
		{
			EngineHost.Frame(Scenes.FrameTime);
		}
		Assert.True(done());
	}

	// From 0_Intro to the lobby; afterData runs once the game data is loaded
	public static MainLobbyController Boot(Action afterData = null)
	{
		GameDataBase before = GameDataBase.GetInstance();
		SceneManager.LoadScene("0_Intro");
		RunUntil(() => GameDataBase.GetInstance() != before);
		afterData?.Invoke();
		RunUntil(() => EngineHost.sceneName == "1_Lobby");
		return UnityEngine.Object.FindObjectOfType<MainLobbyController>();
	}

	public static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}
}
