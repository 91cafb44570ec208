/*
 * Adds coins to the store inventory balance, then tells the top bar the new total and the amount
 * added.
 */
using Soomla.Store;

public class CoinManager : Singleton<CoinManager> {
	public void AddCoins(int amount) {
		StoreInventory.GiveItem(SoomlaAssets.CURRENCY_COINS_ITEM_ID, amount);
		Singleton<TopBar>.Instance.OnCoinsChanged(CurrentCoins(), amount);
	}

	public int CurrentCoins() {
		return StoreInventory.GetItemBalance(SoomlaAssets.CURRENCY_COINS_ITEM_ID);
	}
}
