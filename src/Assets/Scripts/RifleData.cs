/// <summary>
/// A rifle item's prefab, shot sound, wind reduction and durability.
/// </summary>
public class RifleData
{
	public string prefName;
	public string shotSoundName;
	public float decreaseWindPower;
	public int durability;
}
