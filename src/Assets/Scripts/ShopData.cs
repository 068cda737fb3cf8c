// An item of the charge shop; itemId is its store product, "none" when it has none
public class ShopData
{
	public enum ChargeType
	{
		Gold,
		Cash
	}

	public string itemId;
	public string localPrice;
	public ChargeType chargeType;
}
