// Stand-in replacement for the Soomla Store library: item catalogue and balances, with no purchase path.
using System;
using System.Collections.Generic;

namespace Soomla.Store {

    public interface IStoreAssets {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class PurchaseType {
    }

    public class PurchaseWithMarket : PurchaseType {
        public PurchaseWithMarket(string productId, double price) {
        }
    }

    public abstract class VirtualItem {
        /// <summary>
        /// The name and description are dropped here; Soomla's VirtualItem keeps both as Name and
        /// Description.
        /// </summary>
        protected VirtualItem(string name, string description, string itemId) {
            ID = itemId;
        }

        public string ID { get; }
    }

    public class VirtualCurrency : VirtualItem {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) {
        }
    }

    public class VirtualCurrencyPack : VirtualItem {
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId) {
        }
    }

    public abstract class VirtualGood : VirtualItem {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) {
        }
    }

    public class LifetimeVG : VirtualGood {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
        }
    }

    public class SingleUseVG : VirtualGood {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
        }
    }

    public class SingleUsePackVG : VirtualGood {
        public SingleUsePackVG(string goodItemId, int goodAmount, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
        }
    }

    public class VirtualCategory {
        public VirtualCategory(string name, List<string> goodItemIds) {
        }
    }

    public static class SoomlaStore {
        internal static readonly Dictionary<string, VirtualItem> Items = new Dictionary<string, VirtualItem>();

        public static void Initialize(IStoreAssets storeAssets) {
            Items.Clear();
            foreach (VirtualCurrency currency in storeAssets.GetCurrencies()) {
                Items[currency.ID] = currency;
            }
            foreach (VirtualGood good in storeAssets.GetGoods()) {
                Items[good.ID] = good;
            }
            foreach (VirtualCurrencyPack pack in storeAssets.GetCurrencyPacks()) {
                Items[pack.ID] = pack;
            }
        }
    }

    public static class StoreInventory {
        private const string KeyPrefix = "soomla_balance_";

        /// <summary>
        /// An id that is not in the catalogue reads as a balance of 0 here, unlike Soomla's
        /// StoreInventory, which throws VirtualItemNotFoundException.
        /// </summary>
        public static int GetItemBalance(string itemId) {
            return UnityEngine.PlayerPrefs.GetInt(KeyPrefix + itemId, 0);
        }

        public static void GiveItem(string itemId, int amount) {
            Change(itemId, amount);
        }

        public static void TakeItem(string itemId, int amount) {
            Change(itemId, -amount);
        }

        private static void Change(string itemId, int amount) {
            int balance = Math.Max(0, GetItemBalance(itemId) + amount);
            UnityEngine.PlayerPrefs.SetInt(KeyPrefix + itemId, balance);
            // Only goods raise an event here; Soomla also raises a currency balance-changed event
            // when a currency's balance changes.
            if (SoomlaStore.Items.TryGetValue(itemId, out VirtualItem item) && item is VirtualGood good) {
                StoreEvents.OnGoodBalanceChanged(good, balance, amount);
            }
        }
    }

    public static class StoreEvents {
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
    }
}
