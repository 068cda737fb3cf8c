using System.Collections.Generic;
using UnityEngine;

// The package shop, shown when a package is for sale
public class PackageShopContainer : MonoBehaviour
{
	public List<PackageData> packages;

	public void PackageShopInitialize()
	{
		packages = GameDataBase.GetInstance().packageDatase.FindAll(package => package.itemId != "none");
		gameObject.SetActive(packages.Count > 0);
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
