using UnityEngine;
using Xunit;

public class GunTests
{
	static readonly Vector3 target = new Vector3(0.0f, 0.0f, 50.0f);

	// Stage 1 started from the lobby: 5 bullets, the default rifle, arm and bullet
	static GunBaseController Map()
	{
		// Stage 0 is started from the booted lobby, which loads the outdoor map.
		Game.Boot().OnEnterStage(GameDataBase.GetInstance().stageDatase[0]);
		Game.RunUntil(() => EngineHost.sceneName == "OutDoorStadiumMap");
		return UnityEngine.Object.FindObjectOfType<GunBaseController>();
	}

	[Fact]
	public void MagazineShowsTheBulletsItIsGiven()
	{
		GunBaseController gun = Map();
		Assert.Equal("5", Game.Label("nowBullet"));
		gun.Initialize(7);
		Assert.Equal("7", Game.Label("nowBullet"));
	}

	[Fact]
	public void ShotSpendsABulletAndTheBulletFliesWithSpeedAndWind()
	{
		GunBaseController gun = Map();
		GameObject bullet = gun.bulletResourceObject;
		Vector3 start = gun.player.shootPosition.position;
		Assert.True(gun.OnShoot(target));
		Assert.Equal(4, gun.remainBulletCount);
		Assert.Contains("Vibrate 100 ms", Debug.logs);
		Assert.Contains("Sound: Sounds/SFX/std_shot_default", Debug.logs);
		// The fired bullet is unparented and the gun drops its reference, so the next shot needs a
		// new bullet.
		Assert.True(bullet.transform.parent == null && gun.bulletResourceObject == null);
		EngineHost.Frame(0.1f);
		Vector3 moved = bullet.transform.position - start;
		// The wind moves the bullet at twice its x per second; with wind x 3, 0.1 s moves it 0.6.
		Assert.Equal(Common.InGameManager.windVector.x * 2 * 0.1f, moved.x, 3);
		Assert.Equal(Common.defaultFlyBulletSpeed * 0.1f, moved.z, 3);
		Assert.Equal(bullet.transform.position, gun.player.bulletFollowCamera.transform.position);
		// With zero bullets the shot is refused.
		gun.Initialize(0);
		Assert.False(gun.OnShoot(target));
	}

	[Fact]
	public void SpentSpecialBulletFallsBackToTheDefaultAndAWornRifleAlerts()
	{
		GunBaseController gun = Map();
		// Connected and on our turn, so the forced bullet change is sent over the network.
		NetworkManager.Instance.isConnected = true;
		NetworkManager.Instance.isMyTurn = true;
		// Two of bullet 1 are stored, so the second shot spends the last one.
		Prefs.SetInt(PrefsKeys.BulletCount + 1, 2);
		gun.ChangeRifle(1);
		for (int shot = 0; shot < 2; shot++)
		{
			Assert.False(Common.InGameManager.weaponRepairAlert.activeSelf);
			gun.ChangeBullet(1);
			gun.OnShoot(target);
		}
		Assert.Equal(0, Common.mainUserInfo.currentBulletIndex);
		Assert.True(Common.InGameManager.isChangeDefaultBullet);
		// The fallback to bullet 0 is sent once, not once per shot.
		Assert.Single(Debug.logs, "Network: change weapon 0");
		Assert.True(Common.InGameManager.weaponRepairAlert.activeSelf);
		gun.ChangeBullet(0);
		gun.OnShoot(target);
		Assert.False(Common.InGameManager.isChangeDefaultBullet);
	}

	[Fact]
	public void ChangingRifleArmAndBulletPutsTheNewPrefabUnderItsPoint()
	{
		GunBaseController gun = Map();
		GameObject oldRifle = gun.gunResourceObject;
		gun.ChangeRifle(1);
		// Unity's null comparison: the old rifle has been destroyed.
		Assert.True(oldRifle == null);
		Assert.Same(gun.riflePoint, gun.gunResourceObject.transform.parent);
		Assert.Equal(1, gun.player.userInfo.currentRifleIndex);
		gun.ChangeArm(0);
		Assert.Same(gun.armPoint, gun.armResourceObject.transform.parent);
		gun.ChangeBullet(1);
		Assert.Equal(gun.playerManager.bulletStartPosition, gun.bulletResourceObject.transform.localPosition);
		Assert.Equal(1, gun.player.userInfo.currentBulletIndex);
	}
}
