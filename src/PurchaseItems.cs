/// <summary>
/// The member name is the SKU sent to the store.
/// </summary>
public enum PurchaseItems
{
	buy_fruits,
	buy_creams,
	buy_cookies,
	buy_candy,
	buy_topping,
	buy_tablecloth,
	buy_shape,
	buy_flour,
	buy_plates,
	buy_backgrounds,
	buy_premium,
}
