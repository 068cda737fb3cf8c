using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LobbyTests
{
	[Fact]
	public void LobbyOpensWithTheUserAndTheFreeCoin()
	{
		Game.Reset();
		Prefs.SetInt(PrefsKeys.Gold, 12345);
		MainLobbyController lobby = Game.Boot();
		Assert.Equal("12,345", Game.Label("GoldLabel"));
		Assert.Equal("Watch a video for 1,000 gold", Game.Label("FreeCoinDescLabel"));
		Assert.True(lobby.freeCoinButton.activeSelf);
		Assert.True(AdMobMediationManager.Instance.isBannerShown);
	}

	[Fact]
	public void LobbyComesBackToTheTabOfTheLastPlayWithAnInterstitialWhenDue()
	{
		Game.Reset();
		Game.Boot();
		GameManager.Instance.gamePlayMode = GamePlayMode.Single_Mode;
		Assert.Equal(SelectedLobbyType.TimeRace, Game.Lobby().selectedLobbyType);
		GameManager.Instance.gamePlayMode = GamePlayMode.Multi_3;
		GameManager.Instance.showedInterstitialAdCount = 3;
		Assert.Equal(SelectedLobbyType.Multi, Game.Lobby().selectedLobbyType);
		Assert.Single(Debug.logs, "Ad: interstitial");
		MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.ItemShop;
		Common.mainUserInfo.currentStageIndex = 5;
		Assert.Equal(SelectedLobbyType.Equipment, Game.Lobby().selectedLobbyType);
		Assert.Equal(2, Debug.logs.Count(l => l == "Ad: interstitial"));
	}

	[Fact]
	public void TabsShowTheirViewAndTheSameTabIsIgnored()
	{
		Game.Reset();
		MainLobbyController lobby = Game.Boot();
		lobby.SelectedMainLobbyButton(GameObject.Find("TimeRace"));
		Assert.Same(lobby.timeRaceViewContainer.gameObject, lobby.currentViewTab);
		Assert.False(lobby.lobbyViewContainer.gameObject.activeSelf);
		Assert.False(lobby.mainLobbyButtons[0].transform.FindChild("ICONGroup").gameObject.activeSelf);
		lobby.SelectedMainLobbyButton(GameObject.Find("Equipment"));
		Assert.Equal("Rifle", lobby.equipmentViewContainer.selectedMainTab);
		lobby.equipmentViewContainer.selectedMainTab = null;
		lobby.SelectedMainLobbyButton(GameObject.Find("Equipment"));
		Assert.Null(lobby.equipmentViewContainer.selectedMainTab);
	}

	[Fact]
	public void StartingAGameLoadsItsMapWithItsStage()
	{
		Game.Reset();
		Game.Boot();
		StageData stage = GameDataBase.GetInstance().stageDatase[1];
		Assert.Same(stage, StartGame(lobby => lobby.OnEnterStage(stage)));
		Assert.Equal("SurvivalGameMap", EngineHost.sceneName);
		Assert.False(SoundManager.Instance.IsPlayBGM());
		Assert.Equal("Stage_Multi_2", StartGame(lobby => lobby.OnStartMultiGame(GamePlayMode.Multi_2)).stagePrefName);
		StartGame(lobby => lobby.StartOfflineBattle());
		Assert.Equal(GamePlayMode.OfflineBattle, GameManager.Instance.gamePlayMode);
		Assert.StartsWith("TimeRace_", StartGame(lobby => { lobby.SelectedMainLobbyButton(GameObject.Find("TimeRace")); lobby.OnStartSingleMode(); }).stagePrefName);
		Assert.Equal("MiniGame", StartGame(lobby => { lobby.SelectedMainLobbyButton(GameObject.Find("Multi")); lobby.OnStartMiniGame(); }).stagePrefName);
		Assert.Equal(MainLobbyMenu.Multi, MoveOpenMenuManager.Instance.moveMainLobbyMenu);
	}

	static StageData StartGame(Action<MainLobbyController> start)
	{
		start(Game.Lobby());
		Game.RunUntil(() => EngineHost.sceneName != "1_Lobby");
		return Common.nowStageData;
	}

	[Fact]
	public void BannerTapOpensTheStoreLinkAndClosingLoadsTheBannerAd()
	{
		Game.Reset();
		Game.Boot();
		GameManager.Instance.crossPromotionBannerShowed = false;
		GameManager.Instance.crossPromotionBannerImage = new Texture2D();
		GameManager.Instance.crossPromotionBannerImage_url = "file:///banner.png";
		GameManager.Instance.crossPromotionBannerLink_url = "market://details?id=com.maker.next";
		MainLobbyController lobby = Game.Lobby();
		AdMobMediationManager.Instance.isBannerShown = false;
		lobby.OnClickCrossPromotionBanner();
		Assert.Equal("market://details?id=com.maker.next", Application.openedURLs.Single());
		Assert.False(lobby.crossPromotionBannerPanel.gameObject.activeSelf);
		Assert.True(AdMobMediationManager.Instance.isBannerShown);
	}

	[Fact]
	public void ChargeShopOpensOnTheTappedTypeAndClosingRefreshesTheUser()
	{
		Game.Reset();
		MainLobbyController lobby = Game.Boot();
		lobby.OnChargeButton(new GameObject("Cash"));
		Assert.Equal(new[] { "cash_100", "cash_500" }, lobby.chargeShopContainer.shopItems.Select(item => item.itemId));
		Common.mainUserInfo.cash = 2500;
		lobby.chargeShopContainer.OnClose();
		Assert.Equal("2,500", Game.Label("CashLabel"));
	}

	[Fact]
	public void CloudSaveNeedsTheNetworkAsksThenSaves()
	{
		Game.Reset();
		MainLobbyController lobby = Game.Boot();
		Application.internetReachability = NetworkReachability.NotReachable;
		lobby.OnGameCloudSave();
		Assert.Equal("Unable to connect to the network.", Game.Popup().messageLabel.text);
		Game.Popup().OnOK();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		UM_GameServiceManager.Instance.Connect();
		lobby.OnGameCloudSave();
		Game.Popup().OnOK();
		Assert.Contains(PrefsKeys.isFirstPlay, GameCloudSaveManager.Instance.cloudCopy);
		Assert.False(lobby.loadingTopPanel.activeSelf);
	}

	[Fact]
	public void AchievementsSignInAndSaveFirstThenShowOnOK()
	{
		Game.Reset();
		MainLobbyController lobby = Game.Boot();
		lobby.OnShowAchievement();
		Assert.Equal("Cloud save done.", Game.Popup().messageLabel.text);
		Game.Popup().OnOK();
		Assert.Contains("Shown UI: Achievements", Debug.logs);
		lobby.OnShowLeaderboard();
		Assert.Contains("Shown UI: LeaderBoards", Debug.logs);
	}

	[Fact]
	public void FreeCoinVideoRewardsInFullThenWaitsOutTheTimer()
	{
		Game.Reset();
		MainLobbyController lobby = Game.Boot();
		lobby.ShowRewardedVideoAd();
		Scenes.Wait(1);
		Assert.Equal(1000, Prefs.GetInt(PrefsKeys.Gold, 0));
		Assert.Equal("You got 1,000 gold.", Game.Popup().messageLabel.text);
		Assert.StartsWith("09:", Game.Label("RewardVideoRemainTimeLabel"));
		lobby.ShowRewardedVideoAd();
		Scenes.Wait(1);
		Assert.Equal(1000, Prefs.GetInt(PrefsKeys.Gold, 0));
	}

	[Fact]
	public void SettingsOpenAndClose()
	{
		Game.Reset();
		MainLobbyController lobby = Game.Boot();
		lobby.OnClickSetting();
		Assert.True(lobby.settingContainer.gameObject.activeSelf);
		lobby.settingContainer.OnClickCloseSetting();
		Assert.False(lobby.settingContainer.gameObject.activeSelf);
	}

	[Fact]
	public void MoreGamesOpenTheStorePageOrTheContainer()
	{
		Game.Reset();
		MainLobbyController lobby = Game.Boot();
		lobby.OnClickMoreGame();
		Game.Frames(1);
		Assert.Equal(PlatformToolsManager.Instance.storePageURL, Application.openedURLs.Single());
		MoreGameManager.Instance.moreGamePackages.Add("com.maker.next");
		lobby.OnClickMoreGame();
		Game.Frames(1);
		Assert.False(AdMobMediationManager.Instance.isBannerShown);
		Object.FindObjectOfType<MoreGameContainer>().OnClose();
		Assert.Null(Object.FindObjectOfType<MoreGameContainer>());
		Assert.True(AdMobMediationManager.Instance.isBannerShown);
		GameManager.Instance.isFirstShowMoreGame = false;
		Game.Lobby();
		Assert.Equal("CenterAnchor", Object.FindObjectOfType<MoreGameContainer>().transform.parent.gameObject.name);
	}

	[Fact]
	public void BackKeyClosesTheTopMostThingInOrderElseAsksToQuit()
	{
		Game.Reset();
		MainLobbyController lobby = Game.Boot();
		SettingContainer setting = lobby.settingContainer;
		setting.Initialize(lobby.loadingTopPanel);
		setting.languageTypeSelect.SetActive(true);
		lobby.OnChargeButton(new GameObject("Gold"));
		lobby.lobbyViewContainer.stageInfoPopup.SetActive(true);
		lobby.multiViewContainer.gameObject.SetActive(true);
		lobby.multiViewContainer.leaveRoomButton.SetActive(true);
		lobby.crossPromotionBannerPanel.gameObject.SetActive(true);
		PopupDialogController.Create("Notice", "Hello", PopupType.MB_OK);
		GameObject[] order = { Game.Popup().gameObject, lobby.crossPromotionBannerPanel.gameObject, lobby.packageShopContainer.gameObject, setting.languageTypeSelect,
			setting.gameObject, lobby.chargeShopContainer.gameObject, lobby.lobbyViewContainer.stageInfoPopup, lobby.multiViewContainer.leaveRoomButton, null };
		lobby.loadingTopPanel.SetActive(true);
		PressBack();
		lobby.loadingTopPanel.SetActive(false);
		foreach (GameObject open in order)
		{
			Assert.True(open == null || open.activeInHierarchy);
			PressBack();
			Assert.False(open != null && open.activeInHierarchy);
		}
		Assert.Equal("Quit the game?", Game.Popup().messageLabel.text);
	}

	static void PressBack()
	{
		EngineHost.PressKey(KeyCode.Escape);
		Game.Frames(1);
	}
}
