// Stand-in for the Soomla Store SDK (in-app billing), which no package registry serves:
// the store's events, with the handler shapes SoomlaStoreManager.Awake subscribes.
using System;

namespace Soomla.Store
{
    /// <summary>
    /// Every store answer arrives through these, raised by SoomlaStore and StoreInventory on the
    /// caller's thread. There is no billing service here, so nothing is ever paid, refunded,
    /// equipped or upgraded, and the service never starts: those are never raised.
    /// </summary>
    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, string, string> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketRefund;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static Action<EquippableVG> OnGoodEquipped;
        public static Action<EquippableVG> OnGoodUnEquipped;
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static Action OnBillingSupported;
        public static Action OnBillingNotSupported;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static Action<string> OnUnexpectedErrorInStore;
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static Action OnRestoreTransactionsStarted;
        public static Action<bool> OnRestoreTransactionsFinished;
        public static Action OnSoomlaStoreInitialized;
        public static Action OnIabServiceStarted;
        public static Action OnIabServiceStopped;
    }
}
