using UnityEngine;

// What the game keeps from one scene to the next
public class GameManager
{
	public static GameManager Instance = new GameManager();

	public GamePlayMode gamePlayMode = GamePlayMode.Size;
	public int showedInterstitialAdCount;
	public bool isFirstShowMoreGame;
	public Texture2D crossPromotionBannerImage;
	public string crossPromotionBannerImage_url = string.Empty;
	public string crossPromotionBannerLink_url = string.Empty;
	public bool crossPromotionBannerShowed;
}
