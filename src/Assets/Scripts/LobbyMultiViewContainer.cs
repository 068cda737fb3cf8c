/*
 * Leaving a room, by button or after a too-long loading wait, tells the network and hides the
 * button.
 */
using UnityEngine;

// The lobby's multi tab
public class LobbyMultiViewContainer : MonoBehaviour
{
	public GameObject leaveRoomButton;

	public void OnLeaveRoom()
	{
		NetworkManager.Instance.LeaveRoom();
		leaveRoomButton.SetActive(false);
	}

	public void OnLongWaitingLoadingDisconnectBattle()
	{
		OnLeaveRoom();
	}
}
