/*
 * Runs the main lobby screen: it switches between the stage, time race, multiplayer and equipment
 * tabs, shows the player's level, experience, gold and cash, and starts each game mode by building
 * a StageData and loading its map scene. Awake loads the game data on the first entry, and Start
 * then reads the GameManager play mode and the MoveOpenMenuManager menu hint to pick the opening
 * tab and to decide on an interstitial ad, resetting both afterwards. FixedUpdate keeps the
 * rewarded-video timer current, and the reward, cloud save and social calls chain through
 * callbacks invoked by method name. loadingTopPanel is the shared busy overlay that these flows
 * turn on and off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Assets.Scripts.Util;
using System.Collections.Generic;
using System;
using System.Text;

using CodeStage.AntiCheat.ObscuredTypes;

public class MainLobbyController : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the most recently woken lobby, so other objects can reach it without a
	/// reference.
	/// </summary>
	public static MainLobbyController _instance;

	/// <summary>
	/// Busy overlay shared by scene loading, ads, cloud save and login; while it is active the
	/// Escape key is ignored.
	/// </summary>
	public GameObject loadingTopPanel;
	/// <summary>
	/// Indexed by the int value of SelectedLobbyType, so it needs at least SelectedLobbyType.Size
	/// entries in enum order.
	/// </summary>
	public GameObject[] mainLobbyButtons;
	/// <summary>
	/// The tab panel currently shown; SelectedMainLobbyButton hides it before showing the next one.
	/// </summary>
	public GameObject currentViewTab;
	public GameObject miniGameButton;

	public LobbyStageViewContainer lobbyViewContainer;
	public LobbyTimeRaceViewContainer timeRaceViewContainer;
	public LobbyMultiViewContainer multiViewContainer;
	public EquipmentViewContainer equipmentViewContainer;
	public SettingContainer settingContainer;
	public ChargeShopContainer chargeShopContainer;
	public PackageShopContainer packageShopContainer;

	/// <summary>
	/// SelectedLobbyType.Size means no tab is selected yet, so no previous button has to be reset.
	/// </summary>
	public SelectedLobbyType selectedLobbyType;

	public UIPanel crossPromotionBannerPanel;
	public UITexture crossPromotionBannerTexture;

	/// <summary>
	/// When true, the next SelectedMainLobbyButton call rebuilds the tab even if it is already
	/// selected, and then clears the flag.
	/// </summary>
	public bool stageListReset;

	public UILabel userLevelLabel;
	public UILabel userExpLabel;
	public UILabel goldLabel;
	public UILabel cashLabel;
	public UILabel rewardVideoRemainTimeLabel;
	
	public UIProgressBar userExpProgressBar;

	public GameObject freeCoinButton;

	/// <summary>
	/// Name of the method the cloud save result popup calls on OK, set by the leaderboard and
	/// achievement handlers before they log in.
	/// </summary>
	string moveSocialMenu = string.Empty;

	/// <summary>
	/// Set each FixedUpdate by UpdateRewardAdsTime; ShowRewardedVideoAd does nothing while it is
	/// false.
	/// </summary>
	bool isPossibleShowRewardVideo;
	/// <summary>
	/// Chooses between the success popup and the failure popup once a reward has been paid.
	/// </summary>
	bool isRewardAdsSuccess;
	/// <summary>
	/// Gold granted by AddRewardAds, set in OnAdCallback: the full configured price, half of it, or
	/// zero.
	/// </summary>
	int rewardVideoPrice;

	// Init
	void Awake ()
	{

		// An empty stage table means the data has not been loaded yet in this run, so prefs, the
		// game database and a new user record are set up only once.
		if (GameDataBase.GetInstance ().stageDatase.Count <= 0) {	
			Prefs.Initialize ();
			
			GameDataBase.GetInstance ().LoadData ();
			
			Common.mainUserInfo = new UserInfo ();
		}

		// Starting at Size lets the first SelectedMainLobbyButton call skip resetting a previous
		// button.
		selectedLobbyType = SelectedLobbyType.Size;

		lobbyViewContainer.gameObject.SetActive (true);
		timeRaceViewContainer.gameObject.SetActive (false);
		multiViewContainer.gameObject.SetActive (false);
		equipmentViewContainer.gameObject.SetActive (false);
		settingContainer.gameObject.SetActive (false);

		_instance = this;

		isRewardAdsSuccess = false;
		rewardVideoPrice = 0;
		
		// Fills the free coin description with the configured reward amount, passed through
		// FormatComma.
		freeCoinButton.transform.FindChild ("FreeCoinDescLabel").GetComponent<UILabel> ().text = string.Format (StringDatabase.GetString ("UI_FreeCoinDesc"), GameDataBase.GetInstance ().rewardVideoPrice.FormatComma ());

		AdMobMediationManager.Instance.CheckLoadReward ();
	}

	void Start ()
	{
		// Clears the multiplayer AI flag, since the lobby is reached again after every match.
		MultiAIManager.Instance.isMultiAIStart = false;

		Common.mainUserInfo.countryCode = Common.userCountryCode;

		if(!SoundManager.Instance.IsPlayBGM())
		{
			SoundManager.Instance.PlayBGM(BGMSound.bgm_lobby);
		}

		// Hides the selection icon on each tab button; SelectedMainLobbyButton turns it on again
		// only for the selected one.
		for(SelectedLobbyType type = 0; type < SelectedLobbyType.Size; ++ type)
		{
			mainLobbyButtons[ (int)type].transform.FindChild("ICONGroup").gameObject.SetActive(false);
		}

		Common.isRandomShowedMainMenu = true;

		// The tab is chosen from the mode of the match just left or from a menu hint: single mode
		// goes to TimeRace, Multi_1 to Multi_5 to Multi, the item shop hint to Equipment, and
		// anything else to Stage.
		if(GameManager.Instance.gamePlayMode == GamePlayMode.Single_Mode ||
			MoveOpenMenuManager.Instance.moveMainLobbyMenu == MainLobbyMenu.TimeRace)
		{
			// A fresh GameObject is made only for its name, because SelectedMainLobbyButton parses
			// the name into a SelectedLobbyType.
			SelectedMainLobbyButton(new GameObject("TimeRace"));
		}
		else if((GamePlayMode.Multi_1 <= GameManager.Instance.gamePlayMode && GameManager.Instance.gamePlayMode <= GamePlayMode.Multi_5) ||
			MoveOpenMenuManager.Instance.moveMainLobbyMenu == MainLobbyMenu.Multi)
		{	
			SelectedMainLobbyButton(new GameObject("Multi"));
		}
		else if(MoveOpenMenuManager.Instance.moveMainLobbyMenu == MainLobbyMenu.ItemShop)
		{	
			SelectedMainLobbyButton(new GameObject("Equipment"));
		}
		else if(GameObject.Find("Stage").gameObject == null || MoveOpenMenuManager.Instance.moveMainLobbyMenu == MainLobbyMenu.None)
		{	
			SelectedMainLobbyButton(new GameObject("Stage"));
		}
		else
		{
			SelectedMainLobbyButton(GameObject.Find("Stage").gameObject);
		}
		
		// The menu hint is consumed here so a later return to the lobby does not reuse it.
		MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.Size;

		UpdateUserInfo();

		crossPromotionBannerPanel.gameObject.SetActive(false);

		CheckFirstShowMoreGame();

		rewardVideoRemainTimeLabel.gameObject.SetActive(false);
		freeCoinButton.gameObject.SetActive(false);
		miniGameButton.gameObject.SetActive(true);
		
		isPossibleShowRewardVideo = false;

		bool adsCondition = false;
		
		// An interstitial is shown once enough ads have been counted and either the review popup
		// has been shown at least once or the current stage index is above 4; for example index 5
		// with no review popup qualifies.
		if(GameManager.Instance.showedInterstitialAdCount >= GameDataBase.GetInstance ().interstitialAdGameCount)
		{
			if(Prefs.GetInt(PrefsKeys.ReviewPopupShowCount, 0) > 0 || Common.mainUserInfo.currentStageIndex > 4)
			{
				adsCondition = true;
			}
		}
		
		// Returning from single mini, single mode or offline battle always shows an interstitial.
		if(GameManager.Instance.gamePlayMode == GamePlayMode.Single_Mini || 
			GameManager.Instance.gamePlayMode == GamePlayMode.Single_Mode || 
			GameManager.Instance.gamePlayMode == GamePlayMode.OfflineBattle)
		{
			adsCondition = true;
		}
		
		if(adsCondition)
		{
			// The overlay blocks input until CloseInterstitial hides it when the ad ends.
			loadingTopPanel.SetActive(true);
			AdMobMediationManager.Instance.ShowInterstitial (CloseInterstitial);
		}

		// Reset only after the tab choice and the ad check above have read the previous mode.
		GameManager.Instance.gamePlayMode = GamePlayMode.Size;
		
		packageShopContainer.PackageShopInitialize ();

		// Cleared after CheckFirstShowMoreGame has already read it, so the first launch path there
		// runs exactly once.
		if(Prefs.GetBoolean(PrefsKeys.isFirstPlay, true))
		{
			Prefs.SetBoolean(PrefsKeys.isFirstPlay, false);

		}
	}
	
	/// <summary>
	/// Shows the cross promotion image when one is loaded, has not been shown and has a nonempty
	/// URL; otherwise it hides the panel and loads an AdMob banner.
	/// </summary>
	void CrossPromotionBanner ()
	{
		if (null != GameManager.Instance.crossPromotionBannerImage
			&& !GameManager.Instance.crossPromotionBannerShowed 
			&& GameManager.Instance.crossPromotionBannerImage_url != string.Empty) {
			crossPromotionBannerTexture.mainTexture = GameManager.Instance.crossPromotionBannerImage;
			crossPromotionBannerPanel.gameObject.SetActive(true);
		} else {
			crossPromotionBannerPanel.gameObject.SetActive(false);
			AdMobMediationManager.Instance.LoadBanner ();
		}
	}
	
	void FixedUpdate ()
	{
		UpdateRewardAdsTime ();
	}

	/// <summary>
	/// The next video time is the last shown time plus timePerRewardVideo minutes; with 3 minutes 5
	/// seconds left the label reads "03:05" and the mini game button is shown, while at zero or
	/// below the free coin button replaces it.
	/// </summary>
	void UpdateRewardAdsTime ()
	{
		DateTime nextUTCTime = Common.mainUserInfo.GetShowRewardVideoTime ().AddMinutes (GameDataBase.GetInstance ().timePerRewardVideo);
		TimeSpan remainTime = nextUTCTime - DateTime.UtcNow;
		
		// Only the minutes and seconds components of the TimeSpan are compared; a past time, such
		// as minus 10 seconds, gives both at or below zero.
		if(remainTime.Minutes <= 0 && remainTime.Seconds <= 0)
		{
			isPossibleShowRewardVideo = true;
			rewardVideoRemainTimeLabel.gameObject.SetActive(false);
			miniGameButton.gameObject.SetActive(false);
			freeCoinButton.gameObject.SetActive(true);
		}
		else
		{
			isPossibleShowRewardVideo = false;
			rewardVideoRemainTimeLabel.text = string.Format("{0:D2}:{1:D2}", remainTime.Minutes, remainTime.Seconds);
			rewardVideoRemainTimeLabel.gameObject.SetActive(true);
			miniGameButton.gameObject.SetActive(true);
			freeCoinButton.gameObject.SetActive(false);
		}
	}

	void Update ()
	{
		// Escape closes the topmost open layer in a fixed order: popup dialog, more games, cross
		// promotion banner, package shop, language select, settings, charge shop, stage info,
		// ability help, multiplayer room, and with none open it asks to quit.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			if(loadingTopPanel.activeInHierarchy || chargeShopContainer.loadingTopPanel.activeInHierarchy)
			{
				return;
			}
			
			PopupDialogController popupDialogNow = FindObjectOfType<PopupDialogController> ();
			
			// This local shadows the field; FindObjectOfType finds only active objects, so it is
			// null while the equipment tab is hidden.
			EquipmentViewContainer equipmentViewContainer = FindObjectOfType<EquipmentViewContainer> ();
			
			MoreGameContainer moreGameContainer = FindObjectOfType<MoreGameContainer> ();
			
			if(popupDialogNow != null)
			{
				popupDialogNow.AndroidBackKey();
			}
			else if(moreGameContainer != null)
			{
				SoundManager.Instance.PlaySFX(SystemSound.sys_back_button.ToString());
				moreGameContainer.OnClose();
			}
			else if(crossPromotionBannerPanel.gameObject.activeInHierarchy)
			{
				SoundManager.Instance.PlaySFX(SystemSound.sys_back_button.ToString());
				OnClickCrossPromotionBannerClose();
			}
			else if(packageShopContainer.gameObject.activeInHierarchy)
			{
				SoundManager.Instance.PlaySFX(SystemSound.sys_back_button.ToString());
				packageShopContainer.OnClose();
			}
			else if(settingContainer.languageTypeSelect.gameObject.activeInHierarchy)
			{
				SoundManager.Instance.PlaySFX(SystemSound.sys_back_button.ToString());
				settingContainer.OnCloseLanguageTypeSelect();
			}
			else if(settingContainer.gameObject.activeInHierarchy)
			{
				SoundManager.Instance.PlaySFX(SystemSound.sys_back_button.ToString());
				settingContainer.OnClickCloseSetting();
			}
			else if(chargeShopContainer.gameObject.activeInHierarchy)
			{
				SoundManager.Instance.PlaySFX(SystemSound.sys_back_button.ToString());
				chargeShopContainer.OnClose();
			}
			else if(lobbyViewContainer.stageInfoPopup.gameObject.activeInHierarchy)
			{
				SoundManager.Instance.PlaySFX(SystemSound.sys_back_button.ToString());
				lobbyViewContainer.OnCloseStagePopup();
			}
			else if(equipmentViewContainer != null && equipmentViewContainer.abilityHelpInfoPopup.activeInHierarchy)
			{
				SoundManager.Instance.PlaySFX(SystemSound.sys_back_button.ToString());
				equipmentViewContainer.OnCloseAbilityInfoPopup();
			}
			else if(multiViewContainer.leaveRoomButton.activeInHierarchy)
			{
				SoundManager.Instance.PlaySFX(SystemSound.sys_back_button.ToString());
				multiViewContainer.OnLeaveRoom();
			}
			else
			{
				SoundManager.Instance.PlaySFX(SystemSound.sys_back_button.ToString());
				PopupDialogController.Create(StringDatabase.GetString("UI_ApplicationQuitTitle"), StringDatabase.GetString("UI_ApplicationQuitMsg"), PopupType.MB_OKCancle, gameObject, "OnConfirmApplicationQuit", string.Empty, string.Empty, true);
			}
		}
	}

	/// <summary>
	/// Refreshes the header labels from Common.mainUserInfo; below the max level it shows display
	/// experience, for example 30 of 120 gives "30/120" and a bar value of 0.25.
	/// </summary>
	public void UpdateUserInfo()
	{
		userLevelLabel.text = Common.mainUserInfo.level.ToString ();
		userExpLabel.text = Common.mainUserInfo.expValue.ToString ();
		goldLabel.text = ((int)Common.mainUserInfo.gold).FormatComma();
		cashLabel.text = ((int)Common.mainUserInfo.cash).FormatComma();

		if (GameDataBase.GetInstance ().IsMaxLevel (Common.mainUserInfo.level)) {
			userExpLabel.text = "MAX";
			userExpProgressBar.value = 1.0f;
		} else {
			float currentExp = GameDataBase.GetInstance().DisplayExp(Common.mainUserInfo.level, Common.mainUserInfo.expValue);
			float nextUserLevelExp = GameDataBase.GetInstance().DisplayNextExp(Common.mainUserInfo.level);
			userExpLabel.text = currentExp + "/" + nextUserLevelExp;
			userExpProgressBar.value = (currentExp / nextUserLevelExp);
		}
	}
		
	/// <summary>
	/// The button's GameObject name must match a SelectedLobbyType name, since it is parsed to pick
	/// both the tab and the button index.
	/// </summary>
	public void SelectedMainLobbyButton (GameObject selectedButton)
	{	
		// Selecting the active tab again does nothing unless stageListReset asks for a rebuild.
		if(!stageListReset && selectedLobbyType == selectedButton.name.Parse<SelectedLobbyType>())
		{
			return;
		}
		
		if(selectedLobbyType != SelectedLobbyType.Size)
		{
			GameObject previousSelectedButton = mainLobbyButtons[(int)selectedLobbyType];
			
			// Plays the previous button's tween back and hides its icon, the reverse of what is
			// done to the new button below.
			UIHelper.ResetForwardTweener(previousSelectedButton, false);
			
			previousSelectedButton.transform.FindChild("ICONGroup").gameObject.SetActive(false);
		}

		selectedLobbyType = selectedButton.name.Parse<SelectedLobbyType>();

		GameObject nowSelectedButton = mainLobbyButtons[(int)selectedLobbyType];
		
		UIHelper.ResetReverseTweener(nowSelectedButton, false);
		
		nowSelectedButton.transform.FindChild("ICONGroup").gameObject.SetActive(true);

		if (null != currentViewTab) {
			currentViewTab.SetActive (false);
		}
		
		if (selectedLobbyType == SelectedLobbyType.Stage)
		{	
			// The stage tab is reset each time it is opened, so its list is rebuilt on every
			// selection.
			lobbyViewContainer.ResetViewContainer();
			currentViewTab = lobbyViewContainer.gameObject;

			currentViewTab.SetActive (true);
		}
		else if (selectedLobbyType == SelectedLobbyType.TimeRace)
		{
			currentViewTab = timeRaceViewContainer.gameObject;
			
			currentViewTab.SetActive (true);
		}
		else if (selectedLobbyType == SelectedLobbyType.Multi)
		{
			currentViewTab = multiViewContainer.gameObject;
			
			currentViewTab.SetActive (true);
		}
		else if (selectedLobbyType == SelectedLobbyType.Equipment)
		{	
			currentViewTab = equipmentViewContainer.gameObject;

			currentViewTab.SetActive (true);

			// Opens the equipment tab on its Rifle sub tab; when no Rifle object is found, a fresh
			// GameObject named Rifle is passed.
			if(GameObject.Find("Rifle").gameObject == null)
			{
				equipmentViewContainer.OnSelectedMainTab(new GameObject("Rifle"));
			}
			else
			{
				equipmentViewContainer.OnSelectedMainTab(GameObject.Find("Rifle").gameObject);
			}
		}
			
		// Runs the show tween only on a panel that is active, so a hidden panel is left as it is.
		if (null != currentViewTab && currentViewTab.activeInHierarchy) {
			UIHelper.ResetForwardTweener (currentViewTab, true);
		}
		
		if (true == stageListReset) {
			stageListReset = false;
		}
	}

    /// <summary>
    /// Stage entry sets the mode before loading, so the next Start in the lobby sees Single_Stage
    /// on return.
    /// </summary>
    public void OnEnterStage(StageData selectedStageData)
    {
    	GameManager.Instance.gamePlayMode = GamePlayMode.Single_Stage;

        StartCoroutine(ChangeScene(selectedStageData));
    }
	
	public void OnStartSingleMode ()
	{
		StageData stageData = new StageData();
		
		GameManager.Instance.gamePlayMode = GamePlayMode.Single_Mode;
		
		stageData.mapSceneName = Common.singleModeData.mapSceneName;
		stageData.windMin = Common.singleModeData.windMin;
		stageData.windMax = Common.singleModeData.windMax;
		// Random.Range with ints excludes the max, so the prefab name gets the suffix "_0" or
		// "_1".
		stageData.stagePrefName = Common.singleModeData.stagePrefName + "_" + UnityEngine.Random.Range(0, 2);
		stageData.limitTime = Common.singleModeData.limitTime;
		stageData.limitBullet = Common.singleModeData.limitBullet;
		stageData.distStart = Common.singleModeData.distStart;
		stageData.distEnd = Common.singleModeData.distEnd;
		stageData.isRushMode = true;
		
		StartCoroutine(ChangeScene(stageData));
	}
	
	/// <summary>
	/// Each multiplayer mode picks a map scene and a wind range; Multi_3, Multi_4 and Multi_5 share
	/// the same map and wind.
	/// </summary>
	public void OnStartMultiGame(GamePlayMode playMode)
	{
		StageData stageData = new StageData();
		GameManager.Instance.gamePlayMode = playMode;
		
		switch(playMode)
		{
		case GamePlayMode.Multi_1:
			stageData.mapSceneName = "InDoorStadiumMap";
			stageData.windMin = 1.0f;
			stageData.windMax = 1.2f;
			break;
			
		case GamePlayMode.Multi_2:
			stageData.mapSceneName = "OutDoorStadiumMap";
			stageData.windMin = 1.5f;
			stageData.windMax = 2.0f;
			break;
			
		case GamePlayMode.Multi_3:
			stageData.mapSceneName = "SurvivalGameMap";
			stageData.windMin = 2.0f;
			stageData.windMax = 2.5f;
			break;
			
		case GamePlayMode.Multi_4:
			stageData.mapSceneName = "SurvivalGameMap";
				stageData.windMin = 2.0f;
				stageData.windMax = 2.5f;
				break;
			
		case GamePlayMode.Multi_5:
			stageData.mapSceneName = "SurvivalGameMap";
			stageData.windMin = 2.0f;
			stageData.windMax = 2.5f;
			break;
		}
		
		// Modes after Multi_4 reuse the Multi_3 stage prefab, so Multi_5 gives "Stage_Multi_3",
		// while Multi_2 gives "Stage_Multi_2" from the enum name.
		if(GameManager.Instance.gamePlayMode > GamePlayMode.Multi_4)
		{
			stageData.stagePrefName = "Stage_" + GamePlayMode.Multi_3;
		}
		else
		{
			stageData.stagePrefName = "Stage_" + GameManager.Instance.gamePlayMode;
		}
		
		// 9999 bullets gives multiplayer and offline battle a limit far above the stage limits.
		stageData.limitBullet = 9999;
		
		// If the loading overlay is closed after a long wait, the multiplayer tab handles it as a
		// disconnected battle.
		loadingTopPanel.GetComponent<LoadingTopPanel>().closeCallback = multiViewContainer.OnLongWaitingLoadingDisconnectBattle;
		
		StartCoroutine(ChangeScene(stageData));
	}
	
	public void StartOfflineBattle()
	{
		StageData stageData = new StageData();
		GameManager.Instance.gamePlayMode = GamePlayMode.OfflineBattle;
		
		stageData.mapSceneName = "OutDoorStadiumMap";
		
		stageData.stagePrefName = "Stage_Offline_Battle";
		
		stageData.windMin = 1.5f;
		stageData.windMax = 2.0f;
		
		stageData.limitBullet = 9999;
		
		Common.nowStageData = stageData;
		
		StartCoroutine(ChangeScene(stageData));
		
	}

	/// <summary>
	/// The mini game data is copied into Common.singleModeData first, and the current tab is stored
	/// as a menu hint so Start can reopen it on return; with no tab matched it falls back to Stage.
	/// </summary>
	public void OnStartMiniGame ()
	{	
		Common.singleModeData = GameDataBase.GetInstance ().singleMiniDatase;

		StageData stageData = new StageData();

		GameManager.Instance.gamePlayMode = GamePlayMode.Single_Mini;

		stageData.mapSceneName = Common.singleModeData.mapSceneName;
		stageData.windMin = Common.singleModeData.windMin;
		stageData.windMax = Common.singleModeData.windMax;
		stageData.stagePrefName = Common.singleModeData.stagePrefName;
		stageData.limitTime = Common.singleModeData.limitTime;
		stageData.limitBullet = Common.singleModeData.limitBullet;
		stageData.distStart = Common.singleModeData.distStart;
		stageData.distEnd = Common.singleModeData.distEnd;
		stageData.isRushMode = true;

		if(selectedLobbyType == SelectedLobbyType.Stage)
		{
			MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.Stage;
		}
		else if(selectedLobbyType == SelectedLobbyType.TimeRace)
		{
			MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.TimeRace;
		}
		else if(selectedLobbyType == SelectedLobbyType.Multi)
		{
			MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.Multi;
		}
		else if(selectedLobbyType == SelectedLobbyType.Equipment)
		{
			MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.ItemShop;
		}
		else
		{
			MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.Stage;
		}

		StartCoroutine (ChangeScene (stageData));
	}

	/// <summary>
	/// Loads the map scene with activation held back; Unity stops progress at 0.9 until activation
	/// is allowed, so the stage data is stored and the lobby music stopped just before the switch.
	/// </summary>
	IEnumerator ChangeScene(StageData stageData)
	{
		loadingTopPanel.SetActive(true);

		AsyncOperation asyncSceneOper = SceneManager.LoadSceneAsync(stageData.mapSceneName, LoadSceneMode.Single);
		
		asyncSceneOper.allowSceneActivation = false;
		
		while( !asyncSceneOper.isDone)
		{	
			if( asyncSceneOper.progress >= 0.9f)
			{
				Common.nowStageData = stageData;

				asyncSceneOper.allowSceneActivation = true;

				SoundManager.Instance.StopBGM();

				// After activation is allowed the loop ends, and the loading scene replaces this
				// one.
				break;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Opens the promotion link and then closes the banner as if the player had closed it.
	/// </summary>
	public void OnClickCrossPromotionBanner ()
	{
		Application.OpenURL (GameManager.Instance.crossPromotionBannerLink_url);
		OnClickCrossPromotionBannerClose ();
	}

	/// <summary>
	/// Marks the promotion as shown and clears its image and URLs so CrossPromotionBanner will not
	/// show it again, then shows the AdMob banner in its place.
	/// </summary>
	public void OnClickCrossPromotionBannerClose ()
	{
		crossPromotionBannerPanel.gameObject.SetActive (false);
		GameManager.Instance.crossPromotionBannerShowed = true;
		GameManager.Instance.crossPromotionBannerImage_url = string.Empty;
		GameManager.Instance.crossPromotionBannerImage = null;
		GameManager.Instance.crossPromotionBannerLink_url = string.Empty;
		AdMobMediationManager.Instance.LoadBanner ();
	}
	
	/// <summary> 충전소 버튼 클릭 </summary>
	public void OnChargeButton (GameObject button)
	{
		// The button name is parsed into a ChargeType; the shop calls UpdateUserInfo by name so
		// the header reflects any purchase.
		chargeShopContainer.SetShopData
		(
			button.name.Parse<ShopData.ChargeType>(),
			gameObject,
			"UpdateUserInfo",
			false
		);
	}

	/// <summary>
	/// Also the login callback for the leaderboard and achievement flows; without a connection it
	/// returns and nothing follows.
	/// </summary>
	public void StartSocialCloudSave()
	{
		if(UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
		{
			return;
		}

		loadingTopPanel.SetActive(true);
		GameCloudSaveManager.Instance.SaveToCloud( gameObject, "EndSocialCloudSave", true);
	}
	
	public void EndSocialCloudSave(string endCloudSaveResultDesc)
	{
		loadingTopPanel.SetActive(false);
		
		// The OK button calls the method named in moveSocialMenu, which is how a leaderboard or
		// achievement request resumes after login and cloud save.
		PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), endCloudSaveResultDesc, PopupType.MB_OK, gameObject, moveSocialMenu, "OnCancel", string.Empty, false);
	}

	/// <summary>
	/// When signed in it opens the leaderboard at once; otherwise it stores the follow-up name and
	/// logs in, which leads through StartSocialCloudSave and EndSocialCloudSave.
	/// </summary>
	public void OnShowLeaderboard ()
	{	
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{	
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("SYSTEM_MSG_UnableConnectNetwork"), PopupType.MB_OK);
			return;
		}

		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			StartShowLeaderboard();
		}
		else
		{
			moveSocialMenu = "StartShowLeaderboard";
			LoginManager.Instance.LoginCheck (loadingTopPanel, gameObject, "StartSocialCloudSave", false);
		}
	}
	
	public void StartShowLeaderboard()
	{
		UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
	}
	
	/// <summary>
	/// Same login and cloud save chain as OnShowLeaderboard, resuming with StartShowAchievement.
	/// </summary>
	public void OnShowAchievement()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{	
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("SYSTEM_MSG_UnableConnectNetwork"), PopupType.MB_OK);
			return;
		}
	
		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			StartShowAchievement();
		}
		else
		{
			moveSocialMenu = "StartShowAchievement";
			LoginManager.Instance.LoginCheck (loadingTopPanel, gameObject, "StartSocialCloudSave", false);
		}
	}
	
	public void StartShowAchievement()
	{
		UM_GameServiceManager.Instance.ShowAchievementsUI();
	}

	/// <summary>
	/// Needs a network and an elapsed timer; the overlay stays up until OnAdCallback or the
	/// SetLoading toggle hides it.
	/// </summary>
	public void ShowRewardedVideoAd()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			PopupDialogController.Create (StringDatabase.GetString ("UI_DialogTitleMessage"), StringDatabase.GetString ("SYSTEM_MSG_UnableConnectNetwork"), PopupType.MB_OK);
			return;
		}else {
			if(!isPossibleShowRewardVideo)
			{
				return;
			}

			loadingTopPanel.SetActive(true);

			isRewardAdsSuccess = false;
			rewardVideoPrice = 0;
			AdMobMediationManager.Instance.ShowRewardBasedVideo (OnAdCallback, SetLoading);
		}	
	}
	
	/// <summary>
	/// A rewarded result pays the full price and a close pays nothing; any other result pays half
	/// by integer division, so 101 gives 50.
	/// </summary>
	public void OnAdCallback(AdMobMediationManager.AdsResult adResult, string msg)
	{
		if (adResult == AdMobMediationManager.AdsResult.Rewarded) {
			isRewardAdsSuccess = true;
			rewardVideoPrice = GameDataBase.GetInstance().rewardVideoPrice;
			StartCoroutine(AddRewardAds());
		}else if (adResult == AdMobMediationManager.AdsResult.Closed) {
			isRewardAdsSuccess = false;
			rewardVideoPrice = 0;
			loadingTopPanel.SetActive(false);
		}else {
			isRewardAdsSuccess = false;
			rewardVideoPrice = GameDataBase.GetInstance ().rewardVideoPrice/2;
			StartCoroutine(AddRewardAds());
		}
	}

	/// <summary>
	/// After a half second it restarts the video timer from now, adds the gold and refreshes the
	/// header, so the reward is kept before any popup or cloud save.
	/// </summary>
	public IEnumerator AddRewardAds()
	{
		yield return new WaitForSeconds(0.5f);

		isPossibleShowRewardVideo = false;
		Common.mainUserInfo.SetShowRewardVideoTime (System.DateTime.UtcNow);
		Common.mainUserInfo.SetUserGold (rewardVideoPrice, "ShowGoldRewardVideo");
		UpdateUserInfo();

		// When signed in, the result popup waits until RewardAdsEndCloudSave receives the cloud
		// save message.
		if(UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
		{
			//애드몹 팝업
			loadingTopPanel.SetActive(false);
			if(isRewardAdsSuccess){
				PopupDialogController.Create (StringDatabase.GetString ("UI_AdRewardSuccessTitle"), 
				string.Format (StringDatabase.GetString ("UI_AdRewardSuccessDesc"), 
				rewardVideoPrice.FormatComma ()), 
				PopupType.MB_OK);
			}else{
				PopupDialogController.Create (StringDatabase.GetString ("UI_VideoAdFailTitle"), 
					string.Format (StringDatabase.GetString ("UI_VideoAdFailDesc"), 
					rewardVideoPrice.FormatComma ()), 
					PopupType.MB_OK);
			}
		}
		else
		{	
			//구글게임서비스 팝업
			GameCloudSaveManager.Instance.SaveToCloud(gameObject, "RewardAdsEndCloudSave", true);
		}
	}

	/// <summary>
	/// Same popups as in AddRewardAds, with the cloud save result added on a new line.
	/// </summary>
	public void RewardAdsEndCloudSave(string endCloudSaveResultDesc)
	{
		loadingTopPanel.SetActive(false);

		if(isRewardAdsSuccess){
			PopupDialogController.Create (StringDatabase.GetString ("UI_AdRewardSuccessTitle"), 
				string.Format (StringDatabase.GetString ("UI_AdRewardSuccessDesc"), 
				rewardVideoPrice.FormatComma ()) + " \n" + endCloudSaveResultDesc, 
				PopupType.MB_OK);
		}else{
			PopupDialogController.Create (StringDatabase.GetString ("UI_VideoAdFailTitle"), 
				string.Format (StringDatabase.GetString ("UI_VideoAdFailDesc"), 
				rewardVideoPrice.FormatComma ()) + " \n" + endCloudSaveResultDesc, 
				PopupType.MB_OK);
		}
	}
	
    public void OnGameCloudSave ()
    {
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{	
			PopupDialogController.Create(StringDatabase.GetString("UI_DialogTitleMessage"), StringDatabase.GetString("SYSTEM_MSG_UnableConnectNetwork"), PopupType.MB_OK);
			return;
		}
	    
		PopupDialogController.Create(StringDatabase.GetString("UI_CloudGameSaveTitle"), StringDatabase.GetString("UI_CloudGameSaveDesc"), PopupType.MB_OKCancle, gameObject, "StartGameCloudSave", string.Empty, string.Empty, false);
    }

	/// <summary>
	/// The overlay is shown here and hidden again when the cloud save calls SetLoading.
	/// </summary>
	public void StartGameCloudSave()
	{
		loadingTopPanel.SetActive(true);
		GameCloudSaveManager.Instance.SaveToCloud(gameObject, "SetLoading", false);
	}
	
	/// <summary>
	/// Flips the overlay instead of setting it, so each callback that calls it must pair with one
	/// opposite change.
	/// </summary>
	public void SetLoading()
	{
		if(loadingTopPanel.gameObject.activeInHierarchy)
		{
			loadingTopPanel.SetActive(false);
		}
		else
		{
			loadingTopPanel.SetActive(true);
		}	
	}

    public void OnClickSetting()
    {
        settingContainer.Initialize(loadingTopPanel);
    }


    //-----------------------------------------------------

    public void CheckFirstShowMoreGame()
    {
        // 첫 실행

        if (Prefs.GetBoolean(PrefsKeys.isFirstPlay, true))
        {
            GameManager.Instance.isFirstShowMoreGame = true;
            OnClickCrossPromotionBannerClose();
            return;
        }

        // Without more-game packages, or once they have been shown, it falls back to the single
        // cross promotion banner.
        if (MoreGameManager.Instance.moreGamePackages.Count <= 0 || GameManager.Instance.isFirstShowMoreGame)
        {
            GameManager.Instance.isFirstShowMoreGame = true;
            CrossPromotionBanner();
            return;
        }


        // Clears the promotion banner state so it does not also show, then places the more-games
        // panel under CenterAnchor with OnCloseMoreGame as its close callback.
        GameManager.Instance.crossPromotionBannerShowed = true;
        GameManager.Instance.crossPromotionBannerImage_url = string.Empty;
        GameManager.Instance.crossPromotionBannerImage = null;
        GameManager.Instance.crossPromotionBannerLink_url = string.Empty;

        GameManager.Instance.isFirstShowMoreGame = true;

        GameObject centerAnchor = transform.FindChild("CenterAnchor").gameObject;

        GameObject moreGameUI = Instantiate(Common.ResourceLoad("Prefabs/UI/MoreGameContainer", FileType.prefab, true), Vector3.zero, Quaternion.identity, centerAnchor.transform) as GameObject;
        moreGameUI.transform.localScale = Vector3.one;
        moreGameUI.transform.localPosition = Vector3.zero;
        moreGameUI.GetComponent<MoreGameContainer>().SetMoreGame( gameObject, "OnCloseMoreGame");
    }

    public void OnCloseMoreGame()
    {
        GameManager.Instance.isFirstShowMoreGame = true;

        AdMobMediationManager.Instance.LoadBanner();
    }

    /// <summary>
    /// The overlay covers the wait for MoreGameManager to initialize.
    /// </summary>
    public void OnClickMoreGame()
    {
        loadingTopPanel.SetActive(true);
        StartCoroutine(MoreGame());
    }

    public IEnumerator MoreGame()
    {
        yield return StartCoroutine(MoreGameManager.Instance.Initialize());

        loadingTopPanel.SetActive(false);

        // With no packages it opens the platform's more-games page; otherwise it removes the AdMob
        // banner, which OnCloseMoreGame loads again.
        if (MoreGameManager.Instance.moreGamePackages.Count <= 0)
        {
            PlatformToolsManager.Instance.OpenMoregame();
        }
        else
        {
            AdMobMediationManager.Instance.DestroyBanner();

            GameObject centerAnchor = transform.FindChild("CenterAnchor").gameObject;

            GameObject moreGameUI = Instantiate( Common.ResourceLoad("Prefabs/UI/MoreGameContainer", FileType.prefab, true), Vector3.zero, Quaternion.identity, centerAnchor.transform) as GameObject;
            moreGameUI.transform.localScale = Vector3.one;
            moreGameUI.transform.localPosition = Vector3.zero;
            moreGameUI.GetComponent<MoreGameContainer>().SetMoreGame( gameObject, "OnCloseMoreGame");
        }
    }


    //----------------------------------------------------

    private void OnConfirmApplicationQuit()
    {
        // Called by name from the quit popup made in Update; it releases the extra SDK and ends
        // the process with Kill.
        ExtraSDKManager.Instance.Release();

        var threads = System.Diagnostics.Process.GetCurrentProcess().Threads;
        foreach (System.Diagnostics.ProcessThread thread in threads)
        {
            thread.Dispose();
        }

        System.Diagnostics.Process.GetCurrentProcess().Kill();	
        Application.Quit();
    }

    /// <summary>
    /// Passed to ShowInterstitial in Start to hide the overlay shown before the ad.
    /// </summary>
    public void CloseInterstitial()
    {
    	loadingTopPanel.SetActive(false);
    }
}
