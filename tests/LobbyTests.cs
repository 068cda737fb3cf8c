/*
 * Drives the lobby controller through a test harness. Each test boots the game with Game.Boot,
 * calls lobby handlers directly, and then checks labels, active flags, Debug.logs, opened URLs or
 * the loaded scene name. Game.Lobby() reopens the lobby after a test has changed shared singletons
 * such as GameManager or Common.mainUserInfo. Game.Frames, Scenes.Wait and Game.RunUntil advance
 * time so that coroutines and scene loads finish before the asserts run. The StartGame helper does
 * this for every game start and returns the stage data the lobby handed on.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LobbyTests
{
	[Fact]
	public void LobbyOpensWithTheUserAndTheFreeCoin()
	{
		// The Boot callback runs before the lobby opens and seeds 12345 gold, which the label
		// shows comma-grouped as "12,345".
		MainLobbyController lobby = Game.Boot(() => Prefs.SetInt(PrefsKeys.Gold, 12345));
		Assert.Equal("12,345", Game.Label("GoldLabel"));
		Assert.Equal("Watch a video for 1,000 gold", Game.Label("FreeCoinDescLabel"));
		// Before any video reward, the free-coin button is shown in place of the mini game button.
		// The reward test below shows the two swapping.
		Assert.True(lobby.freeCoinButton.activeSelf && !lobby.miniGameButton.activeSelf);
		Assert.True(AdMobMediationManager.Instance.isBannerShown);
	}

	[Fact]
	public void LobbyShowsAnInterstitialOnlyWhenDue()
	{
		Game.Boot();
		GameManager.Instance.gamePlayMode = GamePlayMode.Multi_3;
		GameManager.Instance.showedInterstitialAdCount = 3;
		// Coming back from a multi mode reopens the lobby on the Multi tab.
		Assert.Equal(SelectedLobbyType.Multi, Game.Lobby().selectedLobbyType);
		Assert.DoesNotContain("Ad: interstitial", Debug.logs);
		// Only currentStageIndex changes between the two Game.Lobby calls, with the mode and the
		// shown-ad count held fixed, so it alone decides whether the interstitial is logged.
		Common.mainUserInfo.currentStageIndex = 5;
		Assert.False(Game.Lobby().loadingTopPanel.activeSelf);
		Assert.Contains("Ad: interstitial", Debug.logs);
	}

	[Fact]
	public void TabsShowTheirViewAndTheSameTabIsIgnored()
	{
		MainLobbyController lobby = Game.Boot();
		lobby.lobbyViewContainer.stageInfoPopup.SetActive(true);
		// The list ends on the lobby view, so the loop leaves the starting tab and comes back to
		// it.
		foreach (MonoBehaviour view in new MonoBehaviour[] { lobby.timeRaceViewContainer, lobby.multiViewContainer, lobby.equipmentViewContainer, lobby.lobbyViewContainer })
		{
			// Each button is found by its view's object name with "View" removed, so each view
			// must be named after its button.
			lobby.SelectedMainLobbyButton(GameObject.Find(view.gameObject.name.Replace("View", "")));
			Assert.Same(view.gameObject, lobby.currentViewTab);
			// Exactly one title label and one icon group stay active, so switching tabs hides the
			// previous tab's header.
			Assert.Single(EngineHost.objects, g => g.name == "TitleLabel" && g.activeInHierarchy);
			Assert.Single(EngineHost.objects, g => g.name == "ICONGroup" && g.activeInHierarchy);
		}
		// Leaving the lobby tab closed the stage info popup opened before the loop.
		Assert.False(lobby.lobbyViewContainer.stageInfoPopup.activeSelf);
		// The loop ended on the lobby tab, so this is a real switch and it resets the equipment
		// view to its "Rifle" tab.
		lobby.SelectedMainLobbyButton(GameObject.Find("Equipment"));
		Assert.Equal("Rifle", lobby.equipmentViewContainer.selectedMainTab);
		lobby.equipmentViewContainer.selectedMainTab = null;
		// Selecting the tab that is already current is ignored, so the cleared value stays null.
		lobby.SelectedMainLobbyButton(GameObject.Find("Equipment"));
		Assert.Null(lobby.equipmentViewContainer.selectedMainTab);
	}

	[Fact]
	public void StartingAGameLoadsItsMapWithItsStage()
	{
		Game.Boot();
		StageData stage = GameDataBase.GetInstance().stageDatase[1];
		// A single stage start passes the chosen StageData through as Common.nowStageData and
		// stops the lobby music.
		Assert.Same(stage, StartGame(lobby => lobby.OnEnterStage(stage), GamePlayMode.Single_Stage));
		Assert.Equal("SurvivalGameMap", EngineHost.sceneName);
		Assert.False(SoundManager.Instance.IsPlayBGM());
		// Indexed by mode minus Multi_1, for example Multi_2 gives index 1, "OutDoorStadiumMap".
		string[] maps = { "InDoorStadiumMap", "OutDoorStadiumMap", "SurvivalGameMap", "SurvivalGameMap", "SurvivalGameMap" };
		for (GamePlayMode mode = GamePlayMode.Multi_1; mode <= GamePlayMode.Multi_5; mode++)
		{
			StageData multi = StartGame(lobby => lobby.OnStartMultiGame(mode), mode);
			Assert.Equal(maps[mode - GamePlayMode.Multi_1], EngineHost.sceneName);
			// The stage pref name is "Stage_" plus the enum name, so Multi_2 gives
			// "Stage_Multi_2", except that Multi_5 reuses "Stage_Multi_3".
			Assert.Equal(mode == GamePlayMode.Multi_5 ? "Stage_Multi_3" : "Stage_" + mode, multi.stagePrefName);
		}
		// After the last multi game the in-game bullet label reads 9999. After the time race it
		// reads 20.
		Assert.Equal("9999", Game.Label("nowBullet"));
		Assert.Equal("Stage_Offline_Battle", StartGame(lobby => lobby.StartOfflineBattle(), GamePlayMode.OfflineBattle).stagePrefName);
		Assert.StartsWith("TimeRace_", StartGame(lobby => { lobby.SelectedMainLobbyButton(GameObject.Find("TimeRace")); lobby.OnStartSingleMode(); }, GamePlayMode.Single_Mode).stagePrefName);
		Assert.Equal("20", Game.Label("nowBullet"));
		// The mini game comes back to the tab it was started from
		for (SelectedLobbyType tab = 0; tab < SelectedLobbyType.Size; tab++)
		{
			// The tab's enum name matches its button's object name, and the mini game limits
			// bullets to 10 whichever tab it starts from.
			Assert.Equal(10, StartGame(lobby => { lobby.SelectedMainLobbyButton(GameObject.Find(tab.ToString())); lobby.OnStartMiniGame(); }, GamePlayMode.Single_Mini).limitBullet);
			Assert.Equal(tab, Game.Lobby().selectedLobbyType);
		}
	}

	/// <summary>
	/// Runs a start action on a fresh lobby and waits for the scene to change. It checks the play
	/// mode that was set and returns Common.nowStageData for the caller to inspect.
	/// </summary>
	static StageData StartGame(Action<MainLobbyController> start, GamePlayMode playMode)
	{
		start(Game.Lobby());
		// Waiting until the scene is no longer "1_Lobby" means the start call's load has happened
		// before any state is read.
		Game.RunUntil(() => EngineHost.sceneName != "1_Lobby");
		Assert.Equal(playMode, GameManager.Instance.gamePlayMode);
		return Common.nowStageData;
	}

	[Fact]
	public void BannerTapOpensTheStoreLinkAndClosingLoadsTheBannerAd()
	{
		Game.Boot();
		// A banner that has not been shown yet, with an image and a link, makes the lobby open the
		// cross-promotion panel.
		GameManager.Instance.crossPromotionBannerShowed = false;
		GameManager.Instance.crossPromotionBannerImage = new Texture2D();
		GameManager.Instance.crossPromotionBannerImage_url = "file:///banner.png";
		GameManager.Instance.crossPromotionBannerLink_url = "market://details?id=com.maker.next";
		MainLobbyController lobby = Game.Lobby();
		// The flag is cleared so that the last assert proves closing the panel brings the banner
		// ad back.
		AdMobMediationManager.Instance.isBannerShown = false;
		lobby.OnClickCrossPromotionBanner();
		// Single() also checks that the tap opened exactly one URL.
		Assert.Equal("market://details?id=com.maker.next", Application.openedURLs.Single());
		Assert.False(lobby.crossPromotionBannerPanel.gameObject.activeSelf);
		Assert.True(AdMobMediationManager.Instance.isBannerShown);
	}

	[Fact]
	public void ChargeShopOpensOnTheTappedTypeAndClosingRefreshesTheUser()
	{
		MainLobbyController lobby = Game.Boot();
		// The tapped object's name picks the shop type, so "Cash" lists only the cash items.
		lobby.OnChargeButton(new GameObject("Cash"));
		Assert.Equal(new[] { "cash_100", "cash_500" }, lobby.chargeShopContainer.shopItems.Select(item => item.itemId));
		Common.mainUserInfo.cash = 2500;
		// Closing the shop refreshes the user info, so the label picks up the cash set while the
		// shop was open.
		lobby.chargeShopContainer.OnClose();
		Assert.Equal("2,500", Game.Label("CashLabel"));
	}

	[Fact]
	public void CloudSaveNeedsTheNetworkAsksThenSaves()
	{
		MainLobbyController lobby = Game.Boot();
		Application.internetReachability = NetworkReachability.NotReachable;
		// When offline, only the network popup appears, and its OK closes it without saving.
		lobby.OnGameCloudSave();
		Assert.Equal("Unable to connect to the network.", Game.PopupText());
		Game.Popup().OnOK();
		Assert.Null(Game.Popup());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Once connected, the save first asks for confirmation, and OK writes the prefs, including
		// isFirstPlay, to the cloud copy.
		UM_GameServiceManager.Instance.Connect();
		lobby.OnGameCloudSave();
		Game.Popup().OnOK();
		Assert.Contains(PrefsKeys.isFirstPlay, GameCloudSaveManager.Instance.cloudCopy);
		Assert.False(lobby.loadingTopPanel.activeSelf);
	}

	[Fact]
	public void AchievementsSignInAndSaveFirstThenShowOnOK()
	{
		MainLobbyController lobby = Game.Boot();
		Application.internetReachability = NetworkReachability.NotReachable;
		lobby.OnShowLeaderboard();
		Assert.Equal("Unable to connect to the network.", Game.PopupText());
		Game.Popup().OnOK();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Online and without a prior Connect call, achievements first run a cloud save, and the UI
		// is shown only after the result popup's OK.
		lobby.OnShowAchievement();
		Assert.Equal("Cloud save done.", Game.PopupText());
		Assert.False(lobby.loadingTopPanel.activeSelf);
		Game.Popup().OnOK();
		Assert.Contains("Shown UI: Achievements", Debug.logs);
		lobby.OnShowLeaderboard();
		Assert.Contains("Shown UI: LeaderBoards", Debug.logs);
	}

	[Fact]
	public void FreeCoinVideoRewardsInFullThenWaitsOutTheTimer()
	{
		MainLobbyController lobby = Game.Boot();
		// The first video pays the full 1,000 gold after one wait and starts the cooldown label at
		// "09:".
		lobby.ShowRewardedVideoAd();
		Scenes.Wait(1);
		Assert.Equal(1000, Prefs.GetInt(PrefsKeys.Gold, 0));
		Assert.Equal("You got 1,000 gold.", Game.PopupText());
		Assert.Equal("1,000", Game.Label("GoldLabel"));
		Assert.StartsWith("09:", Game.Label("RewardVideoRemainTimeLabel"));
		Assert.True(lobby.miniGameButton.activeSelf && !lobby.freeCoinButton.activeSelf && !lobby.loadingTopPanel.activeSelf);
		// A second request while the timer runs leaves gold unchanged.
		lobby.ShowRewardedVideoAd();
		Scenes.Wait(1);
		Assert.Equal(1000, Prefs.GetInt(PrefsKeys.Gold, 0));
	}

	[Fact]
	public void SettingsOpenAndClose()
	{
		MainLobbyController lobby = Game.Boot();
		lobby.OnClickSetting();
		Assert.True(lobby.settingContainer.gameObject.activeSelf);
		lobby.settingContainer.OnClickCloseSetting();
		Assert.False(lobby.settingContainer.gameObject.activeSelf);
	}

	[Fact]
	public void MoreGamesOpenTheStorePageOrTheContainer()
	{
		MainLobbyController lobby = Game.Boot();
		// With no extra packages listed, the button opens the store page after one frame and hides
		// the loading panel.
		lobby.OnClickMoreGame();
		Game.Frames(1);
		Assert.Equal(PlatformToolsManager.Instance.storePageURL, Application.openedURLs.Single());
		Assert.False(lobby.loadingTopPanel.activeSelf);
		// With a package listed, the container opens and the banner ad is hidden. Closing destroys
		// the container and shows the banner again.
		MoreGameManager.Instance.moreGamePackages.Add("com.maker.next");
		lobby.OnClickMoreGame();
		Game.Frames(1);
		Assert.False(AdMobMediationManager.Instance.isBannerShown);
		Object.FindObjectOfType<MoreGameContainer>().OnClose();
		Assert.Null(Object.FindObjectOfType<MoreGameContainer>());
		Assert.True(AdMobMediationManager.Instance.isBannerShown);
		// Once the first-show flag is false, reopening the lobby shows the container by itself,
		// parented under "CenterAnchor".
		GameManager.Instance.isFirstShowMoreGame = false;
		Game.Lobby();
		MoreGameContainer later = Object.FindObjectOfType<MoreGameContainer>();
		Assert.Equal("CenterAnchor", later.transform.parent.gameObject.name);
		later.OnClose();
	}

	[Fact]
	public void BackKeyClosesTheTopMostThingInOrderElseAsksToQuit()
	{
		MainLobbyController lobby = Game.Boot();
		SettingContainer setting = lobby.settingContainer;
		setting.Initialize(lobby.loadingTopPanel);
		setting.languageTypeSelect.SetActive(true);
		lobby.OnChargeButton(new GameObject("Gold"));
		lobby.lobbyViewContainer.stageInfoPopup.SetActive(true);
		lobby.multiViewContainer.gameObject.SetActive(true);
		lobby.multiViewContainer.leaveRoomButton.SetActive(true);
		lobby.equipmentViewContainer.gameObject.SetActive(true);
		lobby.equipmentViewContainer.abilityHelpInfoPopup.SetActive(true);
		lobby.crossPromotionBannerPanel.gameObject.SetActive(true);
		MoreGameManager.Instance.moreGamePackages.Add("com.maker.next");
		lobby.OnClickMoreGame();
		Game.Frames(1);
		PopupDialogController.Create("Notice", "Hello", PopupType.MB_OK);
		// This is what each back press must close, from top-most down. The closing null means
		// nothing is left, so the next press asks to quit.
		GameObject[] order = { Game.Popup().gameObject, Object.FindObjectOfType<MoreGameContainer>().gameObject, lobby.crossPromotionBannerPanel.gameObject, lobby.packageShopContainer.gameObject,
			setting.languageTypeSelect, setting.gameObject, lobby.chargeShopContainer.gameObject, lobby.lobbyViewContainer.stageInfoPopup, lobby.equipmentViewContainer.abilityHelpInfoPopup,
			lobby.multiViewContainer.leaveRoomButton, null };
		// A back press while the loading panel is active is ignored, which the loop's first check
		// confirms because the popup is still open.
		lobby.loadingTopPanel.SetActive(true);
		PressBack();
		lobby.loadingTopPanel.SetActive(false);
		foreach (GameObject open in order)
		{
			Assert.True(open == null || open.activeInHierarchy);
			PressBack();
			Assert.False(open != null && open.activeInHierarchy);
		}
		Assert.Equal("Quit the game?", Game.PopupText());
		// Ten "sys_back_button" entries across twelve presses, so not every press logs it.
		Assert.Equal(order.Length - 1, Debug.logs.Count(l => l.EndsWith("sys_back_button")));
	}

	/// <summary>
	/// Sends Escape and then runs one frame, so the lobby's per-frame input handling sees the key.
	/// </summary>
	static void PressBack()
	{
		EngineHost.PressKey(KeyCode.Escape);
		Game.Frames(1);
	}
}
