/*
 * Checks lobby and user rules: the level and experience display, thousands grouping, the fallback
 * payout when a reward video is missing, and UserInfo values saved to prefs coming back through
 * LoadData.
 */
using Assets.Scripts.Util;
using Xunit;

public class RuleTests
{
	[Fact]
	public void LevelTableGivesCurAndNextUpToTheMaxLevel()
	{
		MainLobbyController lobby = Game.Boot();
		// At level 4 with 700 experience the label reads "100/400", so the bar is 100 / 400 =
		// 0.25.
		Common.mainUserInfo.level = 4;
		Common.mainUserInfo.expValue = 700;
		lobby.UpdateUserInfo();
		Assert.Equal("4", Game.Label("UserLevelLabel"));
		Assert.Equal("100/400", Game.Label("UserExpLabel"));
		Assert.Equal(0.25f, lobby.userExpProgressBar.value);
		// Level 5 is the top of the table, so the label reads "MAX" and the bar is full.
		Common.mainUserInfo.level = 5;
		lobby.UpdateUserInfo();
		Assert.Equal("MAX", Game.Label("UserExpLabel"));
		Assert.Equal(1.0f, lobby.userExpProgressBar.value);
	}

	[Fact]
	public void FormatCommaGroupsThousands()
	{
		Assert.Equal("999", 999.FormatComma());
		Assert.Equal("1,234,567", 1234567.FormatComma());
		// The sign stays in front of the grouped digits.
		Assert.Equal("-1,000", (-1000).FormatComma());
	}

	[Fact]
	public void RewardVideoPaysHalfWhenItFailsAndNothingWhenClosed()
	{
		MainLobbyController lobby = Game.Boot();
		// With no video loaded, half the reward (500) is paid. Because the game service is
		// connected, a cloud save also runs and its message is appended.
		AdMobMediationManager.Instance.isRewardVideoLoaded = false;
		UM_GameServiceManager.Instance.Connect();
		lobby.ShowRewardedVideoAd();
		Scenes.Wait(1);
		Assert.Equal("No video now; you got 500 gold. \nCloud save done.", Game.PopupText());
		Assert.False(lobby.loadingTopPanel.activeSelf);
		lobby.loadingTopPanel.SetActive(true);
		// A Closed result pays nothing more and still hides the loading panel.
		lobby.OnAdCallback(AdMobMediationManager.AdsResult.Closed, "Closed");
		Scenes.Wait(1);
		Assert.Equal(500, Prefs.GetInt(PrefsKeys.Gold, 0));
		Assert.False(lobby.loadingTopPanel.activeSelf);
	}

	[Fact]
	public void SavedUserValuesComeBackThroughLoadData()
	{
		Game.Reset();
		UserInfo user = new UserInfo();
		// The two calls add up to the 500 read back, so each call adds to the saved gold.
		user.SetUserGold(300, "test");
		user.SetUserGold(200, "test");
		user.SetShowRewardVideoTime(new DateTime(2026, 12, 1, 0, 0, 0, DateTimeKind.Utc));
		// Values written straight to prefs are also picked up by LoadData.
		Prefs.SetInt(PrefsKeys.Level, 3);
		Prefs.SetInt(PrefsKeys.BulletIndex, 1);
		UserInfo loaded = new UserInfo();
		loaded.LoadData();
		Assert.Equal(500, (int)loaded.gold);
		Assert.Equal(3, (int)loaded.level);
		Assert.Equal(1, loaded.currentBulletIndex);
		Assert.Equal(new DateTime(2026, 12, 1, 0, 0, 0, DateTimeKind.Utc), loaded.GetShowRewardVideoTime());
	}
}
