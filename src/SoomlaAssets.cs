using System.Collections.Generic;
using Soomla;
using Soomla.Store;

public class SoomlaAssets : IStoreAssets  {
	
	/** Static Final Members **/
	
	public const string CURRENCY_COINS_ITEM_ID = "currency_coins";
	public const string CURRENCY_LIFE_ITEM_ID = "currency_life";
	
	public const string CURRENCYPACK_LIFE_SMALL_ITEM_ID = "currencypack_life_small";
	public const string CURRENCYPACK_LIFE_SMALL_PRODUCT_ID = "com.calnefen.worddungeon.small_life";
	public const string CURRENCYPACK_LIFE_LARGE_ITEM_ID = "currencypack_life_large";
	public const string CURRENCYPACK_LIFE_LARGE_PRODUCT_ID = "com.calnefen.worddungeon.large_life";
	public const string CURRENCYPACK_COINS_SMALL_ITEM_ID = "currencypack_coins_small";
	public const string CURRENCYPACK_COINS_SMALL_PRODUCT_ID = "com.calnefen.worddungeon.coin_small";
	public const string CURRENCYPACK_COINS_LARGE_ITEM_ID = "currencypack_coins_large";
	public const string CURRENCYPACK_COINS_LARGE_PRODUCT_ID = "com.calnefen.worddungeon.coin_large";
	public const string ITEM_UNLOCK_WORDS_ITEM_ID = "item_unlock_words";
	public const string ITEM_UNLOCK_WORDS_PRODUCT_ID = "com.calnefen.worddungeon.unlock_words";
	public const string ITEM_WILDTILE_PACK_ITEM_ID = "item_wildtile_pack";
	public const string ITEM_WILDTILE_PACK_PRODUCT_ID = "com.calnefen.worddungeon.wild_tile_pack";
	public const string ITEM_LONGESTWORD_PACK_ITEM_ID = "item_longestword_pack";
	public const string ITEM_LONGESTWORD_PACK_PRODUCT_ID = "com.calnefen.worddungeon.longest_word_pack";
	public const string ITEM_WILDTILE_ITEM_ID = "item_wildtile";
	/// <summary>
	/// Unlike the packs, the single goods use their item id as their market product id.
	/// </summary>
	public const string ITEM_WILDTILE_PRODUCT_ID = "item_wildtile";
	public const string ITEM_LONGESTWORD_ITEM_ID = "item_longestword";
	public const string ITEM_LONGESTWORD_PRODUCT_ID = "item_longestword";
	
	public static VirtualCurrency CURRENCY_COINS = new VirtualCurrency(
		"Coin",											// name
		"",												// description
		CURRENCY_COINS_ITEM_ID							// item id
		);
	public static VirtualCurrency CURRENCY_LIFE = new VirtualCurrency(
		"Life",											// name
		"",												// description
		CURRENCY_LIFE_ITEM_ID							// item id
		);
	
	public static VirtualCurrencyPack CURRENCYPACK_LIFE_SMALL = new VirtualCurrencyPack(
		"Small Life Pack",								// name
		"Currency Pack Description",					// description
		CURRENCYPACK_LIFE_SMALL_ITEM_ID,				// item id
		5,												// number of currencies in the pack
		CURRENCY_LIFE_ITEM_ID,							// the currency associated with this pack
		new PurchaseWithMarket(CURRENCYPACK_LIFE_SMALL_PRODUCT_ID, 0.99));

	/// <summary>
	/// 25 lives for 2.99 gives five times the small pack for about three times the price.
	/// </summary>
	public static VirtualCurrencyPack CURRENCYPACK_LIFE_LARGE = new VirtualCurrencyPack(
		"Large Life Pack",								// name
		"Currency Pack Description",					// description
		CURRENCYPACK_LIFE_LARGE_ITEM_ID,				// item id
		25,												// number of currencies in the pack
		CURRENCY_LIFE_ITEM_ID,							// the currency associated with this pack
		new PurchaseWithMarket(CURRENCYPACK_LIFE_LARGE_PRODUCT_ID, 2.99));

	public static VirtualCurrencyPack CURRENCYPACK_COINS_SMALL = new VirtualCurrencyPack(
		"Small Coin Bundle",								// name
		"Currency Pack Description",					// description
		CURRENCYPACK_COINS_SMALL_ITEM_ID,				// item id
		50,												// number of currencies in the pack
		CURRENCY_COINS_ITEM_ID,							// the currency associated with this pack
		new PurchaseWithMarket(CURRENCYPACK_COINS_SMALL_PRODUCT_ID, 0.99));
	
	/// <summary>
	/// 200 coins for 1.99, against 50 for 0.99 in the small bundle.
	/// </summary>
	public static VirtualCurrencyPack CURRENCYPACK_COINS_LARGE = new VirtualCurrencyPack(
		"Large Coin Bundle",								// name
		"Currency Pack Description",					// description
		CURRENCYPACK_COINS_LARGE_ITEM_ID,				// item id
		200,												// number of currencies in the pack
		CURRENCY_COINS_ITEM_ID,							// the currency associated with this pack
		new PurchaseWithMarket(CURRENCYPACK_COINS_LARGE_PRODUCT_ID, 1.99));
	
	/// <summary>
	/// A lifetime good is owned permanently once bought.
	/// </summary>
	public static VirtualGood ITEM_UNLOCK_WORDS = new LifetimeVG(
		"Unlock All Words",								// name
		"Virtual Good Description",						// description
		ITEM_UNLOCK_WORDS_ITEM_ID,						// item id
		new PurchaseWithMarket(ITEM_UNLOCK_WORDS_PRODUCT_ID, 2.99));
	
	
	/// <summary>
	/// Buying this pack adds 5 to the balance of the single-use good named by
	/// ITEM_WILDTILE_ITEM_ID, which must be listed in GetGoods.
	/// </summary>
	public static VirtualGood ITEM_WILDTILE_PACK = new SingleUsePackVG(
		ITEM_WILDTILE_ITEM_ID,							// The good of which the player gets a pack
		5,												// Amount of goods in pack
		"Pack of 5 Wild Tiles",								// name
		"Virtual Good Description",						// description
		ITEM_WILDTILE_PACK_ITEM_ID,						// item id
		new PurchaseWithMarket(ITEM_WILDTILE_PACK_PRODUCT_ID, 0.99));


	public static VirtualGood ITEM_LONGESTWORD_PACK = new SingleUsePackVG(
		ITEM_LONGESTWORD_ITEM_ID,							// The good of which the player gets a pack
		5,												// Amount of goods in pack
		"5 Longest Word Specials",								// name
		"Virtual Good Description",						// description
		ITEM_LONGESTWORD_PACK_ITEM_ID,						// item id
		new PurchaseWithMarket(ITEM_LONGESTWORD_PACK_PRODUCT_ID, 0.99));
	
	/// <summary>
	/// The balance of a single-use good goes down each time one is used.
	/// </summary>
	public static VirtualGood ITEM_WILDTILE = new SingleUseVG(
		"Wild Tile",									// name
		"Virtual Good Description",						// description
		ITEM_WILDTILE_ITEM_ID,							// item id
		new PurchaseWithMarket(ITEM_WILDTILE_PRODUCT_ID, 0.99));

	public static VirtualGood ITEM_LONGESTWORD = new SingleUseVG(
		"Longest Word",									// name
		"Virtual Good Description",						// description
		ITEM_LONGESTWORD_ITEM_ID,						// item id
		new PurchaseWithMarket(ITEM_LONGESTWORD_PRODUCT_ID, 0.99));
	
	/// <summary>
	/// The category lists goods by item id, and each id must belong to a good returned by GetGoods.
	/// </summary>
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory("General", new List<string>{
		ITEM_UNLOCK_WORDS_ITEM_ID,
		ITEM_WILDTILE_PACK_ITEM_ID,
		ITEM_LONGESTWORD_PACK_ITEM_ID,
		ITEM_WILDTILE_ITEM_ID,
		ITEM_LONGESTWORD_ITEM_ID
	});
	
	/// <summary>
	/// Soomla compares this number with the stored one to decide whether to replace saved asset
	/// metadata, so raise it when the catalogue changes.
	/// </summary>
	public int GetVersion() {
		return 0;
	}
	
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{CURRENCY_COINS, CURRENCY_LIFE};
	}
	
	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{ITEM_UNLOCK_WORDS, ITEM_WILDTILE_PACK, ITEM_LONGESTWORD_PACK,ITEM_WILDTILE,ITEM_LONGESTWORD};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{CURRENCYPACK_LIFE_SMALL, CURRENCYPACK_LIFE_LARGE, CURRENCYPACK_COINS_SMALL, CURRENCYPACK_COINS_LARGE};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}
}
