/*
 * Holds the player's shot setup and takes the shared user info from Common when it wakes.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
	public PlayerActionState playerState;
	public UserInfo userInfo;
	public Transform shootPosition;
	public Camera bulletFollowCamera;
	public Vector3 bulletStartPosition;

	void Awake()
	{
		userInfo = Common.mainUserInfo;
	}
}
