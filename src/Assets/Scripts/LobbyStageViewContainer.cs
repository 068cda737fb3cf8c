/*
 * Resetting the stage tab only hides its stage info popup.
 */
using UnityEngine;

// The lobby's stage tab
public class LobbyStageViewContainer : MonoBehaviour
{
	public GameObject stageInfoPopup;

	public void ResetViewContainer()
	{
		OnCloseStagePopup();
	}

	public void OnCloseStagePopup()
	{
		stageInfoPopup.SetActive(false);
	}
}
