/*
 * Stores the opener and a method name; OnClose destroys itself, then sends that method to the
 * opener.
 */
using UnityEngine;

// The maker's other games, on Resources/Prefabs/UI/MoreGameContainer.prefab
public class MoreGameContainer : MonoBehaviour
{
	GameObject target;
	string closeMethod;

	public void SetMoreGame(GameObject target, string closeMethod)
	{
		this.target = target;
		this.closeMethod = closeMethod;
	}

	public void OnClose()
	{
		Destroy(gameObject);
		target.SendMessage(closeMethod);
	}
}
