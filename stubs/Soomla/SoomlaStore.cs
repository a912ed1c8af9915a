// Stand-in for the Soomla Store SDK (in-app billing), which no package registry serves:
// SoomlaStore (initialization, restore) and StoreInventory (balances, buying). There is no
// billing service on this machine, so every purchase answers unpaid.
using System.Collections.Generic;

namespace Soomla.Store
{
    /// <summary>
    /// Holds the goods of the catalogue the game initializes the store with, and their balances.
    /// </summary>
    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, VirtualGood> goods = new Dictionary<string, VirtualGood>();
        /// <summary>
        /// Kept across initializations, as the SDK keeps them in its own storage.
        /// </summary>
        internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        /// <summary>
        /// Keeps the catalogue's goods; no billing service is reachable here.
        /// </summary>
        public static void Initialize(IStoreAssets storeAssets)
        {
            goods.Clear();
            foreach (VirtualGood good in storeAssets.GetGoods())
            {
                goods[good.ID] = good;
            }
            if (StoreEvents.OnSoomlaStoreInitialized != null)
            {
                StoreEvents.OnSoomlaStoreInitialized();
            }
            if (StoreEvents.OnBillingNotSupported != null)
            {
                StoreEvents.OnBillingNotSupported();
            }
        }

        /// <summary>
        /// The market has nothing to add: the restored state is the balances held.
        /// </summary>
        public static void RestoreTransactions()
        {
            if (StoreEvents.OnRestoreTransactionsStarted != null)
            {
                StoreEvents.OnRestoreTransactionsStarted();
            }
            if (StoreEvents.OnRestoreTransactionsFinished != null)
            {
                StoreEvents.OnRestoreTransactionsFinished(true);
            }
        }
    }

    /// <summary>
    /// Balances and purchases of the catalogue's goods.
    /// </summary>
    public static class StoreInventory
    {
        /// <summary>
        /// A market purchase that no billing service carries out: it starts and is cancelled,
        /// unpaid. An id not in the catalogue is an error.
        /// </summary>
        public static void BuyItem(string itemId)
        {
            VirtualGood good;
            if (!SoomlaStore.goods.TryGetValue(itemId, out good))
            {
                if (StoreEvents.OnUnexpectedErrorInStore != null)
                {
                    StoreEvents.OnUnexpectedErrorInStore(new VirtualItemNotFoundException(itemId).Message);
                }
                return;
            }
            if (StoreEvents.OnMarketPurchaseStarted != null)
            {
                StoreEvents.OnMarketPurchaseStarted(good);
            }
            if (StoreEvents.OnMarketPurchaseCancelled != null)
            {
                StoreEvents.OnMarketPurchaseCancelled(good);
            }
        }

        public static int GetItemBalance(string itemId)
        {
            if (!SoomlaStore.goods.ContainsKey(itemId))
            {
                throw new VirtualItemNotFoundException(itemId);
            }
            int balance;
            SoomlaStore.balances.TryGetValue(itemId, out balance);
            return balance;
        }

        /// <summary>
        /// Adds to a good's balance without payment, the only way to own one here: for tests. A
        /// negative amount takes away.
        /// </summary>
        public static void GiveItem(string itemId, int amount)
        {
            int balance = GetItemBalance(itemId) + amount;
            SoomlaStore.balances[itemId] = balance;
            if (StoreEvents.OnGoodBalanceChanged != null)
            {
                StoreEvents.OnGoodBalanceChanged(SoomlaStore.goods[itemId], balance, amount);
            }
        }
    }
}
