/*
 * Lists the shop items of one charge type and shows itself. OnClose hides it and sends the stored
 * method name to the caller's object, so SetShopData must come first.
 */
using System.Collections.Generic;
using UnityEngine;

// The charge shop, on the items of one charge type
public class ChargeShopContainer : MonoBehaviour
{
	public GameObject loadingTopPanel;
	public List<ShopData> shopItems;
	GameObject target;
	string closeMethod;

	public void SetShopData(ShopData.ChargeType chargeType, GameObject target, string closeMethod, bool isDirectBuy)
	{
		shopItems = GameDataBase.GetInstance().shopDatase.FindAll(item => item.chargeType == chargeType);
		this.target = target;
		this.closeMethod = closeMethod;
		gameObject.SetActive(true);
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
		target.SendMessage(closeMethod);
	}
}
