using UnityEngine;

// The lobby's time race tab: shown, it sets the time race to start
public class LobbyTimeRaceViewContainer : MonoBehaviour
{
	void OnEnable()
	{
		Common.singleModeData = GameDataBase.GetInstance().singleModeDatase;
	}
}
