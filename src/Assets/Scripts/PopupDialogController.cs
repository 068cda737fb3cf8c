/*
 * Builds a popup object in code, with title and message labels as children, and remembers a target
 * object and method names for OK and Cancel. Either button destroys the popup and sends the chosen
 * name to the target. The back key acts as OK on a one-button popup and as Cancel otherwise.
 */
using UnityEngine;

// A message popup; OK and Cancel send their method to the target and close it
public class PopupDialogController : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel messageLabel;
	public PopupType popupType;
	public GameObject target;
	public string okMethod;
	public string cancelMethod;

	// okButtonText and isSystemPopup are the callers' and not used here
	public static void Create(string title, string message, PopupType popupType, GameObject target = null, string okMethod = "", string cancelMethod = "", string okButtonText = "", bool isSystemPopup = false)
	{
		PopupDialogController popup = new GameObject("PopupDialog").AddComponent<PopupDialogController>();
		popup.titleLabel = new GameObject("Title").AddComponent<UILabel>();
		popup.titleLabel.transform.parent = popup.transform;
		popup.titleLabel.text = title;
		popup.messageLabel = new GameObject("Message").AddComponent<UILabel>();
		popup.messageLabel.transform.parent = popup.transform;
		popup.messageLabel.text = message;
		popup.popupType = popupType;
		popup.target = target;
		popup.okMethod = okMethod;
		popup.cancelMethod = cancelMethod;
	}

	public void OnOK()
	{
		Close(okMethod);
	}

	public void OnCancel()
	{
		Close(cancelMethod);
	}

	public void AndroidBackKey()
	{
		if (popupType == PopupType.MB_OK)
		{
			OnOK();
		}
		else
		{
			OnCancel();
		}
	}

	void Close(string method)
	{
		Destroy(gameObject);
		// With no target or an empty method name the popup only closes, which is what Create's
		// defaults give.
		if (target != null && !string.IsNullOrEmpty(method))
		{
			target.SendMessage(method);
		}
	}
}
