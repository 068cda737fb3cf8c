/*
 * @file 	GunBaseController.cs
 * @breif	총기, 탄알 생성 및 발사
 */

using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps one rifle, arm and bullet instance attached to the player's mount points, swapping each by
/// unloading the old prefab and instantiating the new one, and fires the held bullet. ChangeBullet
/// must load a bullet before OnShoot, because OnShoot launches that object and then clears the
/// reference, so each shot needs a fresh ChangeBullet. Initialize sets the round's ammo and its
/// on-screen count, and OnShoot spends one round per successful call.
/// </summary>
public class GunBaseController : MonoBehaviour
{
	private float remainRecoveryBounceTime = 0.0f;
	private float lastShootTime = 0.0f;
	public int remainBulletCount = 0;		//	현재 장탄 수
	[SerializeField] private Queue<GameObject> bulletHoleQueue = new Queue<GameObject>();
	public PlayerManager player;
	public Camera playerCamera;
	public Camera sightCamera;
	public PlayerManager playerManager;

	public GameObject gunResourceObject;	//	현재 총기
	public GameObject armResourceObject;	//	현재 팔
	public GameObject bulletResourceObject;	//	현재 탄자
	public Transform riflePoint;
	public Transform armPoint;

	private void Awake()
	{
	}

	protected void Start ()
	{
	}

	/// <summary>
	/// 라운드마다 탄 수를 초기화 해준다
	/// </summary>
	public void Initialize(int stageTotalBulletCount)
	{
		// The label is refreshed only here, so decrements made later in OnShoot do not update this
		// text.
		remainBulletCount = stageTotalBulletCount;

		Common.InGameManager.magazineInfoUI.transform.FindChild("nowBullet").GetComponent<UILabel>().text = remainBulletCount.ToString();
	}
	
	protected void Update ()
	{
		if ( playerManager.playerState != PlayerActionState.FireReady ) return;
	}

	/// <summary>
	/// 포탄 발사합니다.
	/// </summary>
	public bool OnShoot( Vector3 hitPosition )
	{
		// With no rounds left, nothing happens (no sound, vibration or bullet), and false reports
		// the failed shot.
		if ( 0 >= remainBulletCount ) return false;	//	장탄이 없을때

        //	Check Vibrate
        if (Prefs.GetBoolean(PrefsKeys.Vibrate, false))
            Vibration.Vibrate(100);

        // Decremented before ShotBullet so the last-bullet flag below sees the new count: with 1
        // round left, the count becomes 0 and the flag is true.
        --remainBulletCount;

        SoundManager.Instance.PlaySFX(player.userInfo.GetEquipRifleData().shotSoundName,0.0f,false);

		lastShootTime = Time.time;

		// Falls back to the player camera when the player has no dedicated shoot position.
		Transform shootPosition = playerCamera.transform;
		if ( null != player.shootPosition )
			shootPosition = player.shootPosition;

		// The held bullet is launched as is rather than copied: it is unparented from the rifle,
		// enlarged by 1.5x on its current scale and moved to the muzzle.
		GameObject bulletObject = bulletResourceObject;
		bulletObject.transform.parent = null;
		bulletObject.transform.localScale *= 1.5f;
		bulletObject.transform.position = shootPosition.position;
		bulletObject.transform.rotation = Quaternion.identity;
		BulletController bulletController = bulletObject.GetComponent<BulletController>();
		bulletController.bulletFollowCamera = player.bulletFollowCamera;
		// Looking at a point 2 units ahead along the shoot direction turns the bullet to face the
		// way it will fly.
		bulletController.transform.LookAt( shootPosition.position + shootPosition.forward * 2);

		Vector3 bulletVelocity = shootPosition.transform.forward * Common.defaultFlyBulletSpeed;
		
		// Wind is doubled, then reduced by the equipped modifier; a decrease of 0.25 leaves 2 ×
		// 0.75 = 1.5 times the wind vector.
		Vector3 windVelocity = Common.InGameManager.windVector * 2 * (1.0f - player.userInfo.GetDecreaseWindPower());
		bulletController.ShotBullet( bulletVelocity , player.userInfo.GetAddBulletSpeed() , windVelocity , (0 == remainBulletCount) , hitPosition );

		// Equipment bookkeeping runs when playing offline or on this player's own networked turn.
		if ( false == NetworkManager.Instance.isConnected || NetworkManager.Instance.isMyTurn == true )
		{
			Common.mainUserInfo.UpdateEquipItem();
			bool defaultBullet = Common.mainUserInfo.ChangeDefaultBullet();
			Common.InGameManager.isChangeDefaultBullet = defaultBullet;

			// The weapon change is only sent online, and only when the equipped bullet fell back
			// to the default one.
			if ( NetworkManager.Instance.isConnected == true && NetworkManager.Instance.isMyTurn == true )
			{
				if ( true == defaultBullet )
				{
					Common.InGameManager.SendChangeWeapon();
				}
			}

			Common.InGameManager.CheckWeaponRepairAlert();
		}

		// 발사후 처리
		bulletResourceObject = null;

		// Reaching here means a bullet was launched and one round was spent.
		return true;
	}

	/// <summary>
	/// Tilts the object about Vector3.left at 20 degrees per second for 0.3 seconds, then snaps its
	/// world rotation back to identity.
	/// </summary>
	IEnumerator UpRotate()
	{
		float currentTime = 0.0f;
		while ( currentTime < 0.3f )
		{
			transform.Rotate( Vector3.left , Time.deltaTime * 20 );
			currentTime += Time.deltaTime;
			yield return null;
		}
		transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// 아이템 또는 버튼 입력으로 무기 변경
	/// </summary>
	public void ChangeRifle( int index )
	{
		//	기존 총기 반환
		if ( null != gunResourceObject )
		{
			// The prefab is unloaded using the stored index before that index is overwritten
			// below, so the old rifle's prefab is released.
			Common.ResourceUnload("Prefabs/Rifle/" + GameDataBase.GetInstance().GetRifleData(player.userInfo.currentRifleIndex).prefName);
			Destroy( gunResourceObject);
		}

		// 교체할 무기 가져오기
		RifleData rifleData = GameDataBase.GetInstance().GetRifleData(index);
		gunResourceObject = Common.ResourceLoad("Prefabs/Rifle/" + rifleData.prefName , FileType.prefab , true ) as GameObject;
		// After parenting to riflePoint, the local transform is reset so the model sits exactly on
		// the mount.
		gunResourceObject = Instantiate( gunResourceObject , riflePoint ) as GameObject;
		gunResourceObject.transform.localRotation = Quaternion.identity;
		gunResourceObject.transform.localPosition = Vector3.zero;
		gunResourceObject.transform.localScale = Vector3.one;

		player.userInfo.currentRifleIndex = index;
	}

	public void ChangeArm( int index )
	{
		//	기존 팔 반환
		if ( null != armResourceObject )
		{
			// Same order as ChangeRifle: the old arm prefab is released by its stored index before
			// the new one is recorded.
			Common.ResourceUnload("Prefabs/Arm/" + GameDataBase.GetInstance().GetArmData(player.userInfo.currentArmIndex).prefName);
			Destroy( armResourceObject);
		}

		// 교체할 팔 가져오기
		ArmData armData = GameDataBase.GetInstance().GetArmData(index);
		armResourceObject = Common.ResourceLoad("Prefabs/Arm/" + armData.prefName , FileType.prefab , true ) as GameObject;
		armResourceObject = Instantiate ( armResourceObject , Vector3.zero , Quaternion.identity , armPoint) as GameObject;
		armResourceObject.transform.localRotation = Quaternion.identity;
		armResourceObject.transform.localPosition = Vector3.zero;
		armResourceObject.transform.localScale = Vector3.one;

		player.userInfo.currentArmIndex = index;
	}

	public void ChangeBullet ( int index , bool isChangeItem = false)
	{
		//	기존 탄자 반환
		if ( null != bulletResourceObject )
		{
			Common.ResourceUnload("Prefabs/Bullet/" + GameDataBase.GetInstance().GetBulletData(Common.mainUserInfo.currentBulletIndex).prefName);
			Destroy( bulletResourceObject);
		}

		// 교체할 탄자 가져오기
		bulletResourceObject = Common.ResourceLoad("Prefabs/Bullet/" + GameDataBase.GetInstance().GetBulletData(index).prefName , FileType.prefab , true ) as GameObject;
		bulletResourceObject = Instantiate( bulletResourceObject , Vector3.zero , Quaternion.identity , riflePoint) as GameObject;
		bulletResourceObject.transform.localRotation = Quaternion.identity;
		// Unlike the rifle and arm, the bullet is offset to the player's configured start position
		// instead of the mount's origin.
		bulletResourceObject.transform.localPosition = playerManager.bulletStartPosition;
		bulletResourceObject.transform.localScale = Vector3.one;

		player.userInfo.currentBulletIndex = index;
	}
}
