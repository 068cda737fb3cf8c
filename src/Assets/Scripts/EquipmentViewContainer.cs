using UnityEngine;

// The lobby's equipment tab: Rifle, Arm, Bullet
public class EquipmentViewContainer : MonoBehaviour
{
	public GameObject abilityHelpInfoPopup;
	public string selectedMainTab;

	public void OnCloseAbilityInfoPopup()
	{
		abilityHelpInfoPopup.SetActive(false);
	}

	public void OnSelectedMainTab(GameObject tab)
	{
		selectedMainTab = tab.name;
	}
}
