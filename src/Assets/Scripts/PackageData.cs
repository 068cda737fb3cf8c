// A package of the package shop; "none" is not for sale
public class PackageData
{
	public string itemId;
	public string localPrice;
}
