/// <summary>
/// An arm item's prefab name, read from the game data.
/// </summary>
public class ArmData
{
	public string prefName;
}
