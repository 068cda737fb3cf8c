/*
 * Drives the intro scene through EngineHost. Each test starts fresh with Game.Reset or Game.Boot,
 * loads 0_Intro, steps frames and then checks labels, saved prefs, registered store products or
 * the cross-promotion banner.
 */
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class IntroTests
{
	[Fact]
	public void BootLoadsDataAndUserThenTheLobby()
	{
		Game.Reset();
		// Saved before the scene loads, so the user loaded during the intro reads it.
		Prefs.SetInt(PrefsKeys.Gold, 500);
		SceneManager.LoadScene("0_Intro");
		Assert.Equal("VER." + PlatformToolsManager.Instance.clientVersion + " " + PlatformToolsManager.Instance.clientVersionCode, Game.Label("VersionLabel"));
		// 2.5 seconds is about 50 frames of FrameTime.
		Scenes.Wait(2.5f);
		Assert.StartsWith("Loading", Game.Label("LoadingLabel"));
		Game.RunUntil(() => EngineHost.sceneName == "1_Lobby");
		Assert.Equal(500, (int)Common.mainUserInfo.gold);
		Assert.Equal(new[] { "cash_100", "cash_500", "package_starter" }, IOSNativeSettings.Instance.InAppProducts.Select(p => p.Id));
		Assert.Equal(3, UltimateMobileSettings.Instance.InAppProducts.Count);
	}

	[Fact]
	public void KoreanDeviceLoadsOnceBothConsentsAreGiven()
	{
		Game.Reset();
		Application.systemLanguage = SystemLanguage.Korean;
		SceneManager.LoadScene("0_Intro");
		IntroLoading intro = Object.FindObjectOfType<IntroLoading>();
		// Waits five seconds before taking the top consent.
		Scenes.Wait(5);
		intro.OnApplyPrivateTop();
		Scenes.Wait(1);
		// After only one consent the dialog stays open with the top choice marked.
		Assert.True(intro.applyTextDialog.activeSelf && intro.topSelected.activeSelf);
		intro.OnApplyPrivateBottom();
		// The second consent saves ApplyPrivate as true.
		Assert.True(Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false));
		Game.RunUntil(() => EngineHost.sceneName == "1_Lobby");
		Assert.Equal("로비 입장", intro.loadingLabelDesc.text);
	}

	[Fact]
	public void CrossPromotionListGivesTheBannerAndAFailedFetchMarksItShown()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		// The list names one game whose url points at a local banner file.
		File.WriteAllText(dir + "/list.json", "{\"notilistcnt\":1,\"notilist\":[{\"id\":\"com.maker.next\",\"url\":\"file://" + dir + "/banner\"}]}");
		File.WriteAllBytes(dir + "/banner.png", new byte[] { 7 });
		// Both boots run this in setup, before the intro starts.
		Action laterRun = () => Prefs.SetBoolean(PrefsKeys.isFirstPlay, false);
		// The URL is set in afterData because LoadData replaces the GameDataBase instance, which
		// would drop any earlier value.
		MainLobbyController lobby = Game.Boot(laterRun, () => GameDataBase.GetInstance().crossPromotionURL = "file://" + dir + "/list.json");
		Assert.Equal("market://details?id=com.maker.next", GameManager.Instance.crossPromotionBannerLink_url);
		Assert.Equal(new byte[] { 7 }, GameManager.Instance.crossPromotionBannerImage.bytes);
		Assert.True(lobby.crossPromotionBannerPanel.gameObject.activeSelf);

		// The second boot resets everything and points at a missing file, so WWW sets error; the
		// banner must still be marked shown.
		Game.Boot(laterRun, () => GameDataBase.GetInstance().crossPromotionURL = "file://" + dir + "/missing.json");
		Assert.True(GameManager.Instance.crossPromotionBannerShowed);
	}

	[Fact]
	public void IntroMoviesPlayInOrderThenLoadingStarts()
	{
		Game.Reset();
		SceneManager.LoadScene("0_Intro");
		IntroLoading intro = Object.FindObjectOfType<IntroLoading>();
		// The movies are added after the load but before any frame runs.
		intro.playMovies.AddRange(new[] { "logo.mp4", "title.mp4" });
		Game.Frames(1);
		Assert.True(intro.camera.activeSelf && !intro.guiCamera.activeSelf);
		Game.Frames(2);
		// The stub player logs "Movie: " plus the path and finishes one frame later, so both
		// movies show up within these frames.
		Assert.Equal(new[] { "Movie: logo.mp4", "Movie: title.mp4" }, Debug.logs.Where(l => l.StartsWith("Movie")));
		Assert.True(intro.guiCamera.activeSelf);
		Assert.True(intro.introUIGroup.activeSelf);
	}
}
