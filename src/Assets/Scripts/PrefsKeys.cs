// Names of the saved values
public static class PrefsKeys
{
	public const string Vibrate = "Vibrate";
	public const string ApplyPrivate = "ApplyPrivate";
	public const string ReviewPopupShowCount = "ReviewPopupShowCount";
	public const string isFirstPlay = "isFirstPlay";
	public const string Level = "Level";
	public const string Exp = "Exp";
	public const string Gold = "Gold";
	public const string Cash = "Cash";
	public const string StageIndex = "StageIndex";
	/// <summary>
	/// Renaming this string would stop existing saves from finding the player's rifle.
	/// </summary>
	public const string RifleIndex = "RiffleIndex";	// the saved name stays
	public const string ArmIndex = "ArmIndex";
	public const string BulletIndex = "BulletIndex";
	/// <summary>
	/// Holds UTC ticks as text, written and read by UserInfo.
	/// </summary>
	public const string RewardVideoTime = "RewardVideoTime";
	/// <summary>
	/// The key gains the index with no separator: bullet 3 is "BulletCount3".
	/// </summary>
	public const string BulletCount = "BulletCount";	// + bullet index
	/// <summary>
	/// Same pattern: rifle 0 is "RifleDurability0".
	/// </summary>
	public const string RifleDurability = "RifleDurability";	// + rifle index
}
