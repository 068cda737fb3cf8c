/*
 * Runs a round: Awake publishes the manager in Common.InGameManager, then Start rolls the wind and
 * readies the gun from the stage and the player's equipment. Start reads Common.nowStageData and
 * Common.mainUserInfo, so both must be set before the map scene's first frame.
 */
using UnityEngine;

// Runs a round in a map scene
public class InGameManager : MonoBehaviour
{
	public GameObject magazineInfoUI;
	public GameObject weaponRepairAlert;
	public GunBaseController gun;
	public Vector3 windVector;
	public bool isChangeDefaultBullet;

	void Awake()
	{
		Common.InGameManager = this;
	}

	void Start()
	{
		StageData stageData = Common.nowStageData;
		// The wind blows only along x, drawn between windMin and windMax.
		windVector = new Vector3(Random.Range(stageData.windMin, stageData.windMax), 0.0f, 0.0f);
		gun.Initialize(stageData.limitBullet);
		gun.ChangeRifle(Common.mainUserInfo.currentRifleIndex);
		gun.ChangeArm(Common.mainUserInfo.currentArmIndex);
		gun.ChangeBullet(Common.mainUserInfo.currentBulletIndex);
	}

	// Tells the other player the bullet now equipped
	public void SendChangeWeapon()
	{
		NetworkManager.Instance.SendChangeWeapon(Common.mainUserInfo.currentBulletIndex);
	}

	public void CheckWeaponRepairAlert()
	{
		// The alert shows once durability reaches zero or below.
		weaponRepairAlert.SetActive(Common.mainUserInfo.GetRifleDurability() <= 0);
	}
}
