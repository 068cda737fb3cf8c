/*
 * Initialize shows the settings panel, and the close handlers hide either the panel or its
 * language picker.
 */
using UnityEngine;

public class SettingContainer : MonoBehaviour
{
	public GameObject languageTypeSelect;

	public void Initialize(GameObject loadingTopPanel)
	{
		gameObject.SetActive(true);
	}

	public void OnCloseLanguageTypeSelect()
	{
		languageTypeSelect.SetActive(false);
	}

	public void OnClickCloseSetting()
	{
		gameObject.SetActive(false);
	}
}
