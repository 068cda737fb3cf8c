/*
 * Runs the app's startup screen: plays any queued intro movies, shows an intro panel, waits for
 * privacy consent when the ad-based device language is "kr", then loads game data and services and
 * switches to the lobby scene. Awake sets input, resolution and frame rate and shows the version;
 * Start initializes prefs, login, strings and social services and then calls ShowSplash. Control
 * moves from ShowSplash through PlayNextMovie and OnFinished to StartLoading, which runs
 * LoadingText and GameLoadingStart side by side. The two consent toggles share isTopEnable and
 * isBottomEnable and write the ApplyPrivate pref that StartLoading polls.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using MMT;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity adds a MobileMovieTexture whenever this component is added, but this class never looks it
/// up, so m_movieTexture must be assigned in the inspector.
/// </summary>
[RequireComponent(typeof(MobileMovieTexture))]
public class IntroLoading : MonoBehaviour
{
    #region 변수목록..
    public GameObject introUIGroup;
    public GameObject initLoadingUIGroup;

    public UILabel loadingLabel;
    public UILabel versionLabel;
    public UILabel loadingLabelDesc;

    public GameObject camera;
    public GameObject guiCamera;
    #endregion



    //----MMT 무비 관련----//
    public List<string> playMovies;
    /// <summary>
    /// Index of the next movie to play; PlayNextMovie increments it after reading, and once it
    /// reaches playMovies.Count the movie phase is over.
    /// </summary>
    public int nowPlayMovieIndex;
    public MobileMovieTexture m_movieTexture;
    //----MMT 무비 관련----//

    //----개인정보 설정----//
    // KR버전 전용 메뉴얼 추가 
    public GameObject applyTextDialog;
    /// <summary>
    /// Each consent checkbox flips independently; the pref is written only at a moment when both
    /// are on, and turning one off later does not clear it.
    /// </summary>
    bool isTopEnable = false;
    bool isBottomEnable = false;
    public GameObject topSelected;
    public GameObject bottomSelected;


    private void Awake()
    {
        Input.multiTouchEnabled = false;

        PlatformToolsManager.Instance.Initialize();

        // Any list assigned in the inspector is replaced by an empty one, so unless something
        // fills it before Start, ShowSplash goes straight to StartLoading.
        playMovies = new List<string>();


        ExtraSDKManager.Instance.Initialize();

        introUIGroup.SetActive(false);
        initLoadingUIGroup.SetActive(false);
        // 화면비율 해상도 수정 S7 edge 2560X1440 화면비에서 화면이 짤렸다.
        if (1.7777778f < (float)Screen.height / Screen.width)
        {
            // Keeps the height and narrows the width to 16:9 using integer division, e.g.
            // 2960x1440 gives a ratio of about 2.06, so the width becomes 2960 / 16 * 9 = 1665.
            Screen.SetResolution(Screen.height / 16 * 9, Screen.height, true);
        }
        QualitySettings.vSyncCount = 0;	//수직 동기화 끄기. 바꿔주지 않으면 30프레임으로 고정된다.
        // This cap applies only because vSyncCount was set to 0 on the line above.
        Application.targetFrameRate = 35;
        Debug.Log(PlatformToolsManager.Instance.clientVersion + " " + PlatformToolsManager.Instance.clientVersionCode);
        versionLabel.text = "VER." + PlatformToolsManager.Instance.clientVersion + " " + PlatformToolsManager.Instance.clientVersionCode;
    }

    // Use this for initialization
    public void Start()
    {
        Prefs.Initialize();
        LoginManager.Instance.Initialize();
        LocalStringDatabase.Initialize(Common.GetSystemLanguage());
        SocialManager.Instance.Initialize();

        ShowSplash();
    }

    public void OnApplyPrivateTop()
    {
        isTopEnable = !isTopEnable;
        topSelected.SetActive(isTopEnable);
        
        // Both flags must be true at the same moment, so the pref may be written by either
        // handler, whichever turns on second.
        if(isBottomEnable && isTopEnable)
        {
            Prefs.SetBoolean(PrefsKeys.ApplyPrivate, true);       
        }
    }

    public void OnApplyPrivateBottom()
    {
        isBottomEnable = !isBottomEnable;
        bottomSelected.SetActive(isBottomEnable);


        if (isBottomEnable && isTopEnable)
        {
            Prefs.SetBoolean(PrefsKeys.ApplyPrivate, true);
        }
    }

    /// <summary>
    /// Shows the intro panel for 2 seconds, swaps to the loading panel, blocks on consent if
    /// needed, then starts the text animation and the real loading in parallel.
    /// </summary>
    public IEnumerator StartLoading()
    {
        introUIGroup.SetActive(true);

        yield return new WaitForSeconds(2f);
        introUIGroup.SetActive(false);
        initLoadingUIGroup.SetActive(true);

        // KR버전의 경우 우선적으로 개인 정보에 대한 동의치를 받아들인 후에 게임로딩 과정을 수행한다.
        if ("kr" == Common.GetDeviceLangByAds())
        {
            if (Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false) == false)
            {
                applyTextDialog.SetActive(true);
                // Polls once per frame; in this class only OnApplyPrivateTop and
                // OnApplyPrivateBottom can set the pref that ends the wait.
                while (Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false) != true)
                {
                    yield return null;
                }
            }
        }
        // Hidden on every path, including non-"kr" devices and devices whose consent was stored on
        // an earlier run.
        applyTextDialog.SetActive(false);

        if (!SoundManager.Instance.IsPlayBGM())
        {
            SoundManager.Instance.PlayBGM(BGMSound.bgm_lobby);
        }

        SoundManager.Instance.PlaySFX("std_shotready", 0.0f, false);

        // LoadingText never ends by itself; it stops only when this object is destroyed, e.g. when
        // the lobby scene replaces this one.
        StartCoroutine(LoadingText());
        StartCoroutine(GameLoadingStart());

        yield return null;

    }

    public void EndLoginCheck()
    {

    }

    /// <summary>
    /// Reads a JSON notice list from the cross-promotion URL, keeps the last entry's image and
    /// store link in GameManager, then downloads that image as the banner texture.
    /// </summary>
    private IEnumerator CheckCrossPromotion()
    {
        //------배너 사용//

        Debug.Log("Banner URL : " + GameDataBase.GetInstance().crossPromotionURL);

        using (WWW www = new WWW(GameDataBase.GetInstance().crossPromotionURL))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                JsonData itemData = JsonMapper.ToObject(www.text);
                // Checks that the key exists before the int cast, so a reply without notilistcnt
                // is skipped rather than throwing.
                if (Assets.Scripts.Util.FMUtil.JsonDataContainsKey(itemData, "notilistcnt") && (int)itemData["notilistcnt"] > 0)
                {
                    for (int i = 0; i < itemData["notilist"].Count; i++)
                    {
                        string id = (string)itemData["notilist"][i]["id"];
						// Each loop pass overwrites the previous one, so with three entries only
						// the third entry's URL and link remain.
						GameManager.Instance.crossPromotionBannerImage_url = (string)itemData["notilist"][i]["url"] + ".png";
                        GameManager.Instance.crossPromotionBannerLink_url = "market://details?id=" + id;
                    }

                }
            }
            www.Dispose();
        }


        Debug.Log("Banner URL : " + GameManager.Instance.crossPromotionBannerImage_url);

        // If no entry was read, this tests whatever URL GameManager already held.
        if (GameManager.Instance.crossPromotionBannerImage_url != string.Empty)
        {
            GameManager.Instance.crossPromotionBannerShowed = false;
            WWW downloadWWW = new WWW(GameManager.Instance.crossPromotionBannerImage_url);

            yield return downloadWWW;

            // On a download error the previous banner texture is left unchanged.
            if (String.IsNullOrEmpty(downloadWWW.error) && downloadWWW.texture != null)
            {
                GameManager.Instance.crossPromotionBannerImage = downloadWWW.texture;
            }
            downloadWWW.Dispose();
            downloadWWW = null;
        }
        else
        {
            GameManager.Instance.crossPromotionBannerShowed = true;
        }

        yield return null;
    }

    /// <summary>
    /// Runs the loading steps in order, updating the description label before each; LoadData must
    /// come before InAppItemIDInitialize, which reads the shop and package lists it fills.
    /// </summary>
    private IEnumerator GameLoadingStart()
    {
        // --- GameResource Load 
        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading2");// "게임데이터..";	
        SoundManager.Instance.InitializeBGM();
        SoundManager.Instance.PlayBGM(BGMSound.bgm_lobby);

        GameDataBase.GetInstance().LoadData();

        InAppItemIDInitialize();
		
        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading3");// "에이드몹..";		
        AdMobMediationManager.Instance.Initialize();

        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading5");// "유져 데이터..";		
        Common.mainUserInfo = new UserInfo();
        Common.mainUserInfo.LoadData();

        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading4");// "마켓 데이터..";		
        MoveOpenMenuManager.Instance.Initialize();
        // These two waits suspend the sequence until the more-games setup and the banner fetch
        // finish.
        yield return StartCoroutine(MoreGameManager.Instance.Initialize());

        yield return StartCoroutine(CheckCrossPromotion());
        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading6");//"인앱결제..";
        VelrovoIABManager.Instance.Initialize();     


        yield return new WaitForSeconds(0.5f);

        Common.GetCountryCode();

        yield return new WaitForSeconds(0.5f);
        // Reads Common.userCountryCode only after a further half-second wait following
        // GetCountryCode.
        Common.mainUserInfo.countryCode = Common.userCountryCode;

        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading7");// "프리로드..";
        // --- 미리로딩
        // --- 총알흔적
        Common.ResourceLoad("Prefabs/BulletHole/default_bullethole", FileType.prefab, true);

        // --- BulletHIT 이펙트
        Common.ResourceLoad("Prefabs/Effect/BulletHit_Brick", FileType.prefab, true);

        loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading8");// "사운드..";
        SoundManager.Instance.PreloadSFX("voice_missshot");
        // Preloads voice_1 to voice_9 (nine clips), then voice_high_0 to voice_high_5 (six clips).
        for (int iIndex = 1; iIndex <= 9; iIndex++)
        {
            SoundManager.Instance.PreloadSFX("voice_" + iIndex);
        }
        for (int iIndex = 0; iIndex <= 5; iIndex++)
        {
            SoundManager.Instance.PreloadSFX("voice_high_" + iIndex);
        }
        SoundManager.Instance.PreloadSFX("voice_headshot");
        SoundManager.Instance.PreloadSFX("voice_man_breath");
        SoundManager.Instance.PreloadSFX("std_target_default");

        // --- 발사 이펙트
        Common.ResourceLoad("Prefabs/Effect/ReadyEffect", FileType.prefab, true);


        MultiAIManager.Instance.Initialize();
        // --- Level 오브젝트가 준비 될때까지 대기 Level 1은 Lobby 화면이다.
        AsyncOperation asyncSceneOper = SceneManager.LoadSceneAsync("1_Lobby", LoadSceneMode.Single);
        // With activation held back, Unity stops progress at 0.9 until activation is allowed;
        // isDone turns true only after activation, so the loop exits once the lobby is live.
        asyncSceneOper.allowSceneActivation = false;
        while (asyncSceneOper.isDone == false)
        {
            loadingLabelDesc.text = string.Format(LocalStringDatabase.GetString("Intro_Loading9"), asyncSceneOper.progress.ToString("#.#%"));

            // Exact equality works because a held load reports 0.9 while it waits.
            if (asyncSceneOper.progress == 0.9f)
            {
                loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading10");
                asyncSceneOper.allowSceneActivation = true;
            }
            yield return null;
        }

        // --- 레벨오브젝트(로비오브젝트)가 레벨매니저(로비매니저)동작
    }

    /// <summary>
    /// Animates up to three trailing dots; the counter grows by twice the frame time, so the dot
    /// pattern repeats every 1.5 seconds.
    /// </summary>
    private IEnumerator LoadingText()
    {
        float currentLoadingTime = 0.0f;
        while (true)
        {
            loadingLabel.text = LocalStringDatabase.GetString("Intro_Loading1");

            // Dot count is the number of integers below the remainder, e.g. 2.5 gives three dots
            // (0, 1, 2), 0.4 gives one and 0 gives none.
            for (int iIndex = 0; iIndex < currentLoadingTime % 3; iIndex++)
            {
                loadingLabel.text += ".";
            }
            yield return null;
            currentLoadingTime += Time.deltaTime * 2;
        }
    }

    /// <summary>
    /// Called from Start and again from OnFinished once the last movie ends; loading starts only
    /// when no movie is left.
    /// </summary>
    public void ShowSplash()
    {
        if (!PlayNextMovie())
        {
            StartCoroutine(StartLoading());
        }
    }

    /// <summary>
    /// Returns true while movies remain, switching to the movie camera and playing the next path;
    /// otherwise it restores the GUI camera and returns false.
    /// </summary>
    private bool PlayNextMovie()
    {
        if (playMovies.Count <= nowPlayMovieIndex)
        {
            camera.SetActive(false);
            guiCamera.SetActive(true);
            return false;
        }
        camera.SetActive(true);
        guiCamera.SetActive(false);
        m_movieTexture.AbsolutePath = false;
        m_movieTexture.Path = playMovies[nowPlayMovieIndex++];
        m_movieTexture.onFinished += OnFinished;
        m_movieTexture.Play();
        return true;
    }

    /// <summary>
    /// When the queue is exhausted, ShowSplash calls PlayNextMovie again, which returns false, so
    /// StartLoading begins.
    /// </summary>
    private void OnFinished(MobileMovieTexture sender)
    {
        if (!PlayNextMovie())
        {
            camera.SetActive(false);
            guiCamera.SetActive(true);
            ShowSplash();
        }
    }

    // ios 아이템 키 초기화
    private void InAppItemIDInitialize()
    {
        IOSNativeSettings.Instance.InAppProducts.Clear();
        UltimateMobileSettings.Instance.InAppProducts.Clear();

        for (var i = 0; i < GameDataBase.GetInstance().shopDatase.Count; i++)
        {
            if (GameDataBase.GetInstance().shopDatase[i].itemId == "none")
            {
                continue;
            }
            var irt = new IOSProductTemplate();
            irt.IsOpen = true;
            irt.Id = GameDataBase.GetInstance().shopDatase[i].itemId;
            irt.PriceTier = ISN_InAppPriceTier.Tier1;
            irt.DisplayName = GameDataBase.GetInstance().shopDatase[i].localPrice;
            irt.ProductType = ISN_InAppType.Consumable;

            IOSNativeSettings.Instance.InAppProducts.Add(irt);

            UM_InAppProduct product = new UM_InAppProduct();
            product.IsOpen = true;
            product.id = GameDataBase.GetInstance().shopDatase[i].itemId;
            product.Type = UM_InAppType.Consumable;
            product.PriceTier = ISN_InAppPriceTier.Tier1;
            product.Texture = null;
            product.DisplayName = GameDataBase.GetInstance().shopDatase[i].localPrice;
            product.Description = string.Empty;

            // Only the iOS id is filled; the Android, Windows Phone and Amazon ids are set to
            // empty strings.
            product.IOSId = GameDataBase.GetInstance().shopDatase[i].itemId;
            product.AndroidId = string.Empty;
            product.WP8Id = string.Empty;
            product.AmazonId = string.Empty;

            UltimateMobileSettings.Instance.AddProduct(product);
        }
        // Package rows go through the same steps as shop rows and are appended after them.
        for (var j = 0; j < GameDataBase.GetInstance().packageDatase.Count; j++)
        {
            if (GameDataBase.GetInstance().packageDatase[j].itemId == "none")
            {
                continue;
            }
            var irt = new IOSProductTemplate();
            irt.IsOpen = true;
            irt.Id = GameDataBase.GetInstance().packageDatase[j].itemId;
            irt.PriceTier = ISN_InAppPriceTier.Tier1;
            irt.DisplayName = GameDataBase.GetInstance().packageDatase[j].localPrice;
            irt.ProductType = ISN_InAppType.Consumable;
            IOSNativeSettings.Instance.InAppProducts.Add(irt);

            UM_InAppProduct product = new UM_InAppProduct();
            product.IsOpen = true;
            product.id = GameDataBase.GetInstance().packageDatase[j].itemId;
            product.Type = UM_InAppType.Consumable;
            product.PriceTier = ISN_InAppPriceTier.Tier1;
            product.Texture = null;
            product.DisplayName = GameDataBase.GetInstance().packageDatase[j].localPrice;
            product.Description = string.Empty;

            product.IOSId = GameDataBase.GetInstance().packageDatase[j].itemId;
            product.AndroidId = string.Empty;
            product.WP8Id = string.Empty;
            product.AmazonId = string.Empty;

            UltimateMobileSettings.Instance.AddProduct(product);
        }
    }
}
