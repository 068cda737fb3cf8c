using System.Collections.Generic;
using LitJson;
using UnityEngine;

// The game's data, from Resources/Data/GameData.json
public class GameDataBase
{
	static GameDataBase instance = new GameDataBase();

	public List<StageData> stageDatase = new List<StageData>();
	public StageData singleModeDatase;	// time race
	public StageData singleMiniDatase;	// mini game
	public List<RifleData> rifleDatase;
	public List<ArmData> armDatase;
	public List<BulletData> bulletDatase;	// index 0 of rifles, arms and bullets is the default item
	public List<ShopData> shopDatase;
	public List<PackageData> packageDatase;
	public List<int> levelExp;	// total exp at which each level starts, from level 1
	public int rewardVideoPrice;
	public int interstitialAdGameCount;
	public int timePerRewardVideo;	// minutes
	public string crossPromotionURL;

	public static GameDataBase GetInstance()
	{
		return instance;
	}

	public void LoadData()
	{
		instance = JsonMapper.ToObject<GameDataBase>(Resources.Load<TextAsset>("Data/GameData").text);
	}

	public RifleData GetRifleData(int index)
	{
		return rifleDatase[index];
	}

	public ArmData GetArmData(int index)
	{
		return armDatase[index];
	}

	public BulletData GetBulletData(int index)
	{
		return bulletDatase[index];
	}

	public bool IsMaxLevel(int level)
	{
		return level >= levelExp.Count;
	}

	// Exp gained inside the level
	public int DisplayExp(int level, int exp)
	{
		return exp - levelExp[level - 1];
	}

	// Exp the level needs
	public int DisplayNextExp(int level)
	{
		return levelExp[level] - levelExp[level - 1];
	}
}
