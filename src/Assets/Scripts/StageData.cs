// A stage: its map scene, wind and limits
public class StageData
{
	public string mapSceneName;
	public float windMin;
	public float windMax;
	public string stagePrefName;
	public float limitTime;
	public int limitBullet;
	public float distStart;
	public float distEnd;
	public bool isRushMode;
}
