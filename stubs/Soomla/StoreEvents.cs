// Stand-in for the Soomla Store SDK (in-app billing), which no package registry serves:
// the store's events, with the handler shapes SoomlaStoreManager.Awake subscribes.
using System;

namespace Soomla.Store
{
    /// <summary>
    /// Every store answer arrives through these events, raised synchronously by SoomlaStore and
    /// StoreInventory on the caller's thread.
    /// </summary>
    public static class StoreEvents
    {
        // There is no billing service here, so nothing can pay, refund, equip or upgrade: the
        // events for those exist because the project subscribes to them, and are never raised.
#pragma warning disable 0067
        public static event Action<PurchasableVirtualItem, string, string, string> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketRefund;
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static event Action<EquippableVG> OnGoodEquipped;
        public static event Action<EquippableVG> OnGoodUnEquipped;
        public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static event Action OnBillingSupported;
        public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static event Action OnIabServiceStarted;
        public static event Action OnIabServiceStopped;
#pragma warning restore 0067

        public static event Action OnBillingNotSupported;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action<string> OnUnexpectedErrorInStore;
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;
        public static event Action OnSoomlaStoreInitialized;

        internal static void RaiseBillingNotSupported()
        {
            Action handler = OnBillingNotSupported;
            if (handler != null)
            {
                handler();
            }
        }

        internal static void RaiseMarketPurchaseStarted(PurchasableVirtualItem item)
        {
            Action<PurchasableVirtualItem> handler = OnMarketPurchaseStarted;
            if (handler != null)
            {
                handler(item);
            }
        }

        internal static void RaiseMarketPurchaseCancelled(PurchasableVirtualItem item)
        {
            Action<PurchasableVirtualItem> handler = OnMarketPurchaseCancelled;
            if (handler != null)
            {
                handler(item);
            }
        }

        internal static void RaiseUnexpectedErrorInStore(string message)
        {
            Action<string> handler = OnUnexpectedErrorInStore;
            if (handler != null)
            {
                handler(message);
            }
        }

        internal static void RaiseCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
        {
            Action<VirtualCurrency, int, int> handler = OnCurrencyBalanceChanged;
            if (handler != null)
            {
                handler(currency, balance, amountAdded);
            }
        }

        internal static void RaiseGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
        {
            Action<VirtualGood, int, int> handler = OnGoodBalanceChanged;
            if (handler != null)
            {
                handler(good, balance, amountAdded);
            }
        }

        internal static void RaiseRestoreTransactionsStarted()
        {
            Action handler = OnRestoreTransactionsStarted;
            if (handler != null)
            {
                handler();
            }
        }

        internal static void RaiseRestoreTransactionsFinished(bool success)
        {
            Action<bool> handler = OnRestoreTransactionsFinished;
            if (handler != null)
            {
                handler(success);
            }
        }

        internal static void RaiseSoomlaStoreInitialized()
        {
            Action handler = OnSoomlaStoreInitialized;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
