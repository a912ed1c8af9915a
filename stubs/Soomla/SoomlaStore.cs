// Stand-in for the Soomla Store SDK (in-app billing), which no package registry serves:
// SoomlaStore (initialization, restore) and StoreInventory (balances, buying). There is no
// billing service on this machine, so every purchase answers unpaid.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    /// <summary>
    /// Holds the catalogue the game initializes the store with, and the balance of each item.
    /// </summary>
    public static class SoomlaStore
    {
        static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
        static readonly Dictionary<string, int> balances = new Dictionary<string, int>();
        static IStoreAssets assets;

        /// <summary>
        /// The catalogue given to the last Initialize, or null before it.
        /// </summary>
        public static IStoreAssets StoreAssets
        {
            get { return assets; }
        }

        public static bool Initialized
        {
            get { return assets != null; }
        }

        /// <summary>
        /// Keeps the catalogue, raises OnSoomlaStoreInitialized and, as no billing service is
        /// reachable here, OnBillingNotSupported. Initializing again replaces the catalogue; the
        /// balances of items still in it are kept, as the SDK keeps them in its own storage.
        /// </summary>
        public static bool Initialize(IStoreAssets storeAssets)
        {
            if (storeAssets == null)
            {
                throw new ArgumentNullException("storeAssets");
            }

            Dictionary<string, VirtualItem> catalogue = new Dictionary<string, VirtualItem>();
            AddAll(catalogue, storeAssets.GetCurrencies());
            AddAll(catalogue, storeAssets.GetGoods());
            AddAll(catalogue, storeAssets.GetCurrencyPacks());

            VirtualCategory[] categories = storeAssets.GetCategories();
            if (categories != null)
            {
                foreach (VirtualCategory category in categories)
                {
                    foreach (string goodId in category.GoodItemIds)
                    {
                        VirtualItem good;
                        if (!catalogue.TryGetValue(goodId, out good) || !(good is VirtualGood))
                        {
                            throw new ArgumentException("Category '" + category.Name + "' names '" + goodId + "', which is not a good in the catalogue.");
                        }
                    }
                }
            }

            items.Clear();
            foreach (KeyValuePair<string, VirtualItem> pair in catalogue)
            {
                items.Add(pair.Key, pair.Value);
            }
            foreach (string itemId in new List<string>(balances.Keys))
            {
                if (!items.ContainsKey(itemId))
                {
                    balances.Remove(itemId);
                }
            }
            foreach (string itemId in items.Keys)
            {
                if (!balances.ContainsKey(itemId))
                {
                    balances.Add(itemId, 0);
                }
            }
            assets = storeAssets;

            StoreEvents.RaiseSoomlaStoreInitialized();
            StoreEvents.RaiseBillingNotSupported();
            return true;
        }

        /// <summary>
        /// Raises OnRestoreTransactionsStarted, then OnRestoreTransactionsFinished(true): the market
        /// has nothing to add, so the restored state is the balances held. Before Initialize it
        /// reports an error instead.
        /// </summary>
        public static void RestoreTransactions()
        {
            if (!Initialized)
            {
                StoreEvents.RaiseUnexpectedErrorInStore("The store is not initialized: cannot restore transactions.");
                return;
            }
            StoreEvents.RaiseRestoreTransactionsStarted();
            StoreEvents.RaiseRestoreTransactionsFinished(true);
        }

        static void AddAll<T>(Dictionary<string, VirtualItem> catalogue, T[] list) where T : VirtualItem
        {
            if (list == null)
            {
                return;
            }
            foreach (T item in list)
            {
                if (item == null)
                {
                    throw new ArgumentException("The catalogue holds a null item.");
                }
                if (catalogue.ContainsKey(item.ID))
                {
                    throw new ArgumentException("The item id '" + item.ID + "' is used twice in the catalogue.");
                }
                catalogue.Add(item.ID, item);
            }
        }

        internal static bool TryGetItem(string itemId, out VirtualItem item)
        {
            item = null;
            return itemId != null && items.TryGetValue(itemId, out item);
        }

        internal static VirtualItem GetItem(string itemId)
        {
            VirtualItem item;
            if (!TryGetItem(itemId, out item))
            {
                throw new VirtualItemNotFoundException(itemId);
            }
            return item;
        }

        internal static int GetBalance(string itemId)
        {
            GetItem(itemId);
            return balances[itemId];
        }

        internal static void SetBalance(string itemId, int balance)
        {
            GetItem(itemId);
            balances[itemId] = balance;
        }
    }

    /// <summary>
    /// Balances and purchases of the catalogue's items.
    /// </summary>
    public static class StoreInventory
    {
        /// <summary>
        /// Starts a market purchase, which no billing service can carry out here: it raises
        /// OnMarketPurchaseStarted, then OnMarketPurchaseCancelled, and the balance stays as it is.
        /// An id that is not in the catalogue, or an item that cannot be bought, raises
        /// OnUnexpectedErrorInStore.
        /// </summary>
        public static void BuyItem(string itemId)
        {
            VirtualItem item;
            if (!SoomlaStore.TryGetItem(itemId, out item))
            {
                StoreEvents.RaiseUnexpectedErrorInStore(SoomlaStore.Initialized
                    ? "No item with id '" + itemId + "' is in the store's catalogue."
                    : "The store is not initialized: cannot buy '" + itemId + "'.");
                return;
            }

            PurchasableVirtualItem purchasable = item as PurchasableVirtualItem;
            if (purchasable == null || !(purchasable.PurchaseType is PurchaseWithMarket))
            {
                StoreEvents.RaiseUnexpectedErrorInStore("The item '" + itemId + "' cannot be bought through the market.");
                return;
            }

            StoreEvents.RaiseMarketPurchaseStarted(purchasable);
            StoreEvents.RaiseMarketPurchaseCancelled(purchasable);
        }

        /// <summary>
        /// The balance held for the item; throws VirtualItemNotFoundException for an id that is not
        /// in the catalogue (or before Initialize).
        /// </summary>
        public static int GetItemBalance(string itemId)
        {
            return SoomlaStore.GetBalance(itemId);
        }

        /// <summary>
        /// Adds amount to the item's balance without payment: the only way to own an item here,
        /// meant for tests. A negative amount takes away. The balance stays at 0 or more, and at 1
        /// or less for a lifetime good. Raises OnGoodBalanceChanged or OnCurrencyBalanceChanged
        /// with the new balance and the amount actually added.
        /// </summary>
        public static void GiveItem(string itemId, int amount)
        {
            VirtualItem item = SoomlaStore.GetItem(itemId);
            VirtualGood good = item as VirtualGood;
            VirtualCurrency currency = item as VirtualCurrency;
            if (good == null && currency == null)
            {
                throw new ArgumentException("The item '" + itemId + "' is neither a good nor a currency: it has no balance to give.", "itemId");
            }

            int before = SoomlaStore.GetBalance(itemId);
            long wanted = (long)before + amount;
            long after = Math.Max(0L, wanted);
            if (good != null && good.MaxBalance.HasValue)
            {
                after = Math.Min(after, good.MaxBalance.Value);
            }
            int balance = (int)Math.Min(after, int.MaxValue);
            SoomlaStore.SetBalance(itemId, balance);

            if (good != null)
            {
                StoreEvents.RaiseGoodBalanceChanged(good, balance, balance - before);
            }
            else
            {
                StoreEvents.RaiseCurrencyBalanceChanged(currency, balance, balance - before);
            }
        }
    }
}
