/// <summary>
/// A bullet item's prefab name and extra speed, read from the game data.
/// </summary>
public class BulletData
{
	public string prefName;
	public float addBulletSpeed;
}
