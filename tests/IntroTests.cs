using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class IntroTests
{
	[Fact]
	public void BootLoadsDataAndUserThenTheLobby()
	{
		Game.Reset();
		Prefs.SetInt(PrefsKeys.Level, 2);
		Prefs.SetInt(PrefsKeys.Exp, 150);
		Prefs.SetInt(PrefsKeys.Gold, 12345);
		SceneManager.LoadScene("0_Intro");
		Assert.Equal("VER." + PlatformToolsManager.Instance.clientVersion + " " + PlatformToolsManager.Instance.clientVersionCode, Game.Label("VersionLabel"));
		Scenes.Wait(2.5f);
		Assert.StartsWith("Loading", Game.Label("LoadingLabel"));

		Game.Boot();
		Assert.Equal(2, (int)Common.mainUserInfo.level);
		Assert.Equal(new[] { "cash_100", "cash_500", "package_starter" }, IOSNativeSettings.Instance.InAppProducts.Select(p => p.Id));
		Assert.Equal(3, UltimateMobileSettings.Instance.InAppProducts.Count);
		Assert.Equal(Common.userCountryCode, (string)Common.mainUserInfo.countryCode);
		Assert.Equal("2", Game.Label("UserLevelLabel"));
		Assert.Equal("50/200", Game.Label("UserExpLabel"));
		Assert.Equal("12,345", Game.Label("GoldLabel"));
	}
}
