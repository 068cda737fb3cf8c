/*
 * Builds, for each scene name, the object tree the game's scripts read through their fields and
 * Find calls, and Register hands these builders to EngineHost: "0_Intro" runs Intro, "1_Lobby"
 * runs Lobby and Map is set as the map scene builder. Register must run before a scene is loaded;
 * the tests' Game.Reset calls it each time. Every builder goes through Make, which creates a named
 * object under an optional parent with a chosen active state. Make<T> adds a component to that
 * object, so a builder can wire a script's field straight to the new child. Wait steps the host in
 * whole frames of FrameTime.
 */
using MMT;
using UnityEngine;

// The scenes the scripts expect, with the objects their fields and Find calls name; the tests build the same
public static class Scenes
{
	/// <summary>
	/// Seconds of game time per simulated frame, so 20 frames make one second; Wait here and
	/// Game.Frames in the tests both step by it.
	/// </summary>
	public const float FrameTime = 0.05f;

	public static void Register()
	{
		EngineHost.scenes["0_Intro"] = Intro;
		EngineHost.scenes["1_Lobby"] = Lobby;
		EngineHost.mapScene = Map;
	}

	public static void Wait(float seconds)
	{
		// The loop counts in FrameTime steps, so a partial step still runs a frame: Wait(0.12f)
		// runs frames at 0, 0.05 and 0.1, three in all.
		for (float time = 0.0f; time < seconds; time += FrameTime)
		{
			EngineHost.Frame(FrameTime);
		}
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject made = new GameObject(name);
		// A null parent leaves the object at the root of the scene.
		made.transform.parent = parent == null ? null : parent.transform;
		// Objects built inactive stay hidden until a script shows them, and an inactive parent
		// keeps its children out of the active hierarchy.
		made.SetActive(active);
		return made;
	}

	static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		// The component goes on the object just made, and that object keeps the given name, parent
		// and active state.
		return Make(name, parent, active).AddComponent<T>();
	}

	public static void Intro()
	{
		IntroLoading intro = Make<IntroLoading>("IntroLoading");
		// The movie player sits on the IntroLoading object itself, not on a child.
		intro.m_movieTexture = intro.gameObject.AddComponent<MobileMovieTexture>();
		intro.camera = Make("Camera");
		intro.guiCamera = Make("GUICamera");
		intro.versionLabel = Make<UILabel>("VersionLabel", intro.guiCamera);
		intro.introUIGroup = Make("IntroUIGroup", intro.guiCamera);
		intro.initLoadingUIGroup = Make("InitLoadingUIGroup", intro.guiCamera);
		intro.loadingLabel = Make<UILabel>("LoadingLabel", intro.initLoadingUIGroup);
		intro.loadingLabelDesc = Make<UILabel>("LoadingLabelDesc", intro.initLoadingUIGroup);
		// The consent dialog and its two markers start hidden; the Korean consent test expects
		// them active once the top choice is taken.
		intro.applyTextDialog = Make("ApplyTextDialog", intro.initLoadingUIGroup, false);
		intro.topSelected = Make("TopSelected", intro.applyTextDialog, false);
		intro.bottomSelected = Make("BottomSelected", intro.applyTextDialog, false);
	}

	public static void Lobby()
	{
		// The controller's own object is the lobby root; most views hang under CenterAnchor, while
		// the labels and buttons hang straight under the root.
		MainLobbyController lobby = Make<MainLobbyController>("MainLobby");
		GameObject root = lobby.gameObject;
		GameObject center = Make("CenterAnchor", root);
		lobby.loadingTopPanel = Make<LoadingTopPanel>("LoadingTopPanel", root, false).gameObject;
		// One button per SelectedLobbyType value in enum order, sized by Size (four), each named
		// after its value, for example "TimeRace", with an ICONGroup child.
		lobby.mainLobbyButtons = new GameObject[(int)SelectedLobbyType.Size];
		for (SelectedLobbyType type = 0; type < SelectedLobbyType.Size; ++type)
		{
			lobby.mainLobbyButtons[(int)type] = Make(type.ToString(), root);
			Make("ICONGroup", lobby.mainLobbyButtons[(int)type]);
		}
		lobby.miniGameButton = Make("MiniGameButton", root);
		// The assignment in parentheses stores the container on the lobby and also gives its
		// object, so the following lines can put children under it.
		GameObject stage = (lobby.lobbyViewContainer = Make<LobbyStageViewContainer>("StageView", center)).gameObject;
		lobby.lobbyViewContainer.stageInfoPopup = Make("StageInfoPopup", stage, false);
		GameObject timeRace = (lobby.timeRaceViewContainer = Make<LobbyTimeRaceViewContainer>("TimeRaceView", center)).gameObject;
		GameObject multi = (lobby.multiViewContainer = Make<LobbyMultiViewContainer>("MultiView", center)).gameObject;
		lobby.multiViewContainer.leaveRoomButton = Make("LeaveRoomButton", multi, false);
		GameObject equipment = (lobby.equipmentViewContainer = Make<EquipmentViewContainer>("EquipmentView", center)).gameObject;
		lobby.equipmentViewContainer.abilityHelpInfoPopup = Make("AbilityHelpInfoPopup", equipment, false);
		Make("Rifle", equipment);
		foreach (GameObject view in new[] { stage, timeRace, multi, equipment })
		{
			// Each view's TitleLabel holds that view object's name, for example "StageView".
			Make<UILabel>("TitleLabel", view).text = view.name;
		}
		lobby.settingContainer = Make<SettingContainer>("Setting", center);
		lobby.settingContainer.languageTypeSelect = Make("LanguageTypeSelect", lobby.settingContainer.gameObject, false);
		// The charge and package shops start hidden, each with its own hidden children where
		// needed.
		lobby.chargeShopContainer = Make<ChargeShopContainer>("ChargeShop", center, false);
		lobby.chargeShopContainer.loadingTopPanel = Make("ChargeShopLoading", lobby.chargeShopContainer.gameObject, false);
		lobby.packageShopContainer = Make<PackageShopContainer>("PackageShop", center, false);
		lobby.crossPromotionBannerPanel = Make<UIPanel>("CrossPromotionBanner", center);
		lobby.crossPromotionBannerTexture = Make<UITexture>("BannerTexture", lobby.crossPromotionBannerPanel.gameObject);
		lobby.userLevelLabel = Make<UILabel>("UserLevelLabel", root);
		lobby.userExpLabel = Make<UILabel>("UserExpLabel", root);
		lobby.userExpProgressBar = Make<UIProgressBar>("UserExpProgress", root);
		lobby.goldLabel = Make<UILabel>("GoldLabel", root);
		lobby.cashLabel = Make<UILabel>("CashLabel", root);
		lobby.rewardVideoRemainTimeLabel = Make<UILabel>("RewardVideoRemainTimeLabel", root);
		lobby.freeCoinButton = Make("FreeCoinButton", root);
		Make<UILabel>("FreeCoinDescLabel", lobby.freeCoinButton);
	}

	// Every map scene: the round, the player and the gun
	public static void Map()
	{
		// The round manager, the player and the gun are separate roots except that Gun, its
		// cameras and points hang under Player.
		InGameManager game = Make<InGameManager>("InGameManager");
		game.magazineInfoUI = Make("MagazineInfoUI", game.gameObject);
		Make<UILabel>("nowBullet", game.magazineInfoUI);
		game.weaponRepairAlert = Make("WeaponRepairAlert", game.gameObject, false);
		PlayerManager player = Make<PlayerManager>("Player");
		player.shootPosition = Make("ShootPosition", player.gameObject).transform;
		player.bulletFollowCamera = Make<Camera>("BulletFollowCamera");
		// The bullet's start offset is one unit along z.
		player.bulletStartPosition = new Vector3(0.0f, 0.0f, 1.0f);
		game.gun = Make<GunBaseController>("Gun", player.gameObject);
		// Both gun fields point at the same PlayerManager.
		game.gun.player = player;
		game.gun.playerManager = player;
		game.gun.playerCamera = Make<Camera>("PlayerCamera", player.gameObject);
		game.gun.sightCamera = Make<Camera>("SightCamera", player.gameObject);
		// RiflePoint and ArmPoint sit under the Gun object, not under Player.
		game.gun.riflePoint = Make("RiflePoint", game.gun.gameObject).transform;
		game.gun.armPoint = Make("ArmPoint", game.gun.gameObject).transform;
	}
}
