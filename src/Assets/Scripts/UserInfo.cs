/*
 * Holds the player's profile: LoadData fills the fields from Prefs, with level defaulting to 1 and
 * everything else to 0, and money, level, exp and stage are kept as ObscuredInt. The equipment
 * getters look up GameDataBase by the equipped indices, so game data must be loaded first. Bullet
 * counts and rifle durability live only in Prefs under a key plus the item index, and each change
 * is saved at once.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

// The player: level, money, progress and equipment, saved in Prefs
public class UserInfo
{
	public ObscuredInt level = 1;
	public ObscuredInt expValue;
	public ObscuredInt gold;
	public ObscuredInt cash;
	public ObscuredInt currentStageIndex;
	public ObscuredString countryCode;
	public int currentRifleIndex;
	public int currentArmIndex;
	public int currentBulletIndex;

	public void LoadData()
	{
		level = Prefs.GetInt(PrefsKeys.Level, 1);
		expValue = Prefs.GetInt(PrefsKeys.Exp, 0);
		gold = Prefs.GetInt(PrefsKeys.Gold, 0);
		cash = Prefs.GetInt(PrefsKeys.Cash, 0);
		currentStageIndex = Prefs.GetInt(PrefsKeys.StageIndex, 0);
		currentRifleIndex = Prefs.GetInt(PrefsKeys.RifleIndex, 0);
		currentArmIndex = Prefs.GetInt(PrefsKeys.ArmIndex, 0);
		currentBulletIndex = Prefs.GetInt(PrefsKeys.BulletIndex, 0);
	}

	public void SetUserGold(int addGold, string reason)
	{
		// A negative amount spends; reason plays no part, and the new total is saved at once.
		gold = gold + addGold;
		Prefs.SetInt(PrefsKeys.Gold, gold);
	}

	public DateTime GetShowRewardVideoTime()
	{
		// With nothing saved, "0" gives zero ticks, which is DateTime.MinValue.
		return new DateTime(long.Parse(Prefs.GetString(PrefsKeys.RewardVideoTime, "0")), DateTimeKind.Utc);
	}

	public void SetShowRewardVideoTime(DateTime time)
	{
		// Only the ticks are stored and reading always marks them UTC, so callers should pass UTC
		// times.
		Prefs.SetString(PrefsKeys.RewardVideoTime, time.Ticks.ToString());
	}

	public RifleData GetEquipRifleData()
	{
		return GameDataBase.GetInstance().GetRifleData(currentRifleIndex);
	}

	public float GetDecreaseWindPower()
	{
		return GetEquipRifleData().decreaseWindPower;
	}

	public float GetAddBulletSpeed()
	{
		return GameDataBase.GetInstance().GetBulletData(currentBulletIndex).addBulletSpeed;
	}

	public int GetBulletCount()
	{
		return Prefs.GetInt(PrefsKeys.BulletCount + currentBulletIndex, 0);
	}

	public int GetRifleDurability()
	{
		// A rifle with no saved value has the full durability from its data.
		return Prefs.GetInt(PrefsKeys.RifleDurability + currentRifleIndex, GetEquipRifleData().durability);
	}

	// A shot spends one special bullet and wears the rifle
	public void UpdateEquipItem()
	{
		// Bullet 0, the default, is not counted, so it never runs out.
		if (currentBulletIndex != 0)
		{
			Prefs.SetInt(PrefsKeys.BulletCount + currentBulletIndex, GetBulletCount() - 1);
		}
		// The first shot with a fresh rifle saves its full durability less one, for example 100
		// becomes 99.
		Prefs.SetInt(PrefsKeys.RifleDurability + currentRifleIndex, GetRifleDurability() - 1);
	}

	// Back to the default bullet when the equipped one has run out
	public bool ChangeDefaultBullet()
	{
		// Returns true only when it switched, that is, a special bullet whose count is zero or
		// below.
		if (currentBulletIndex == 0 || GetBulletCount() > 0)
		{
			return false;
		}
		currentBulletIndex = 0;
		return true;
	}
}
