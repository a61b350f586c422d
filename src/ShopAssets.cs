/*
 * Declares the store catalogue: a single lifetime item bought through the market for 0.99, with
 * empty currency, currency-pack and category lists.
 */
using Soomla.Store;

public class ShopAssets : IStoreAssets {
	public const string REMOVE_ADS = "remove_ads";

	/// <summary>
	/// The item id is a literal and the market product id comes from REMOVE_ADS; both currently
	/// hold the same text.
	/// </summary>
	public static VirtualGood ITEM_REMOVE_ADS = new LifetimeVG (
		"title", "description", 
		"remove_ads", 
		new PurchaseWithMarket (REMOVE_ADS, 0.99));

	#region IStoreAssets implementation
	public int GetVersion ()
	{
		return 4;
	}

	public VirtualCurrency[] GetCurrencies ()
	{
		return new VirtualCurrency[0];
	}

	public VirtualGood[] GetGoods ()
	{
		return new VirtualGood[] {ITEM_REMOVE_ADS};
	}
		
	public VirtualCurrencyPack[] GetCurrencyPacks ()
	{
		return new VirtualCurrencyPack[0];
	}
		
	public VirtualCategory[] GetCategories ()
	{
		return new VirtualCategory[0];
	}

	/** Shops specific getters */
	public VirtualGood[] GetNonConsumableItems ()
	{
		return new VirtualGood[] {ITEM_REMOVE_ADS};
	}
	#endregion
}
