/*
 * Connects Soomla store events to the game's Saver. Awake subscribes a handler to each store
 * event, and Start then initializes the store with the FredericROMAssets catalogue, so the
 * handlers are attached before the store starts. Purchases and successful restores set the
 * ads-removed and bonus-level flags in Saver. Refunds, cancellations, errors, item purchases and
 * restores all end by calling Saver.Instance.OnTransactionFinished. Most other handlers only log
 * when DebuggerLog.Soomla is on.
 */
using System;
using Soomla.Store;
using UnityEngine;

public class SoomlaStoreManager : MonoBehaviour 
{

    /// <summary>
    /// Stays false until the store reports that billing is supported.
    /// </summary>
    protected bool billigSupported;

    private void Awake ()
    {
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnMarketRefund += onMarketRefund;
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnGoodEquipped += onGoodEquipped;
        StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
        StoreEvents.OnGoodUpgrade += onGoodUpgrade;
        StoreEvents.OnBillingSupported += onBillingSupported;
        StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
        StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnIabServiceStarted += onIabServiceStarted;
        StoreEvents.OnIabServiceStopped += onIabServiceStopped;

    }
	
	/// <summary>
	/// Unity runs Start after Awake, so every subscription above is in place when initialization
	/// begins.
	/// </summary>
	void Start() {
        SoomlaStore.Initialize(new Soomla.Store.Example.FredericROMAssets());
    }

    public bool BillingSupported
    {
        get {return billigSupported;}
    }

    // Events

    public void onMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, string payload, string orderId)
    {
        // Grants the bought item in Saver by product id, and unknown ids are ignored. Unlike
        // onItemPurchased, this handler does not call OnTransactionFinished.
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onMarketPurchase " + pvi.ID);
        }
        
        switch (pvi.ID)
        {
            case Soomla.Store.Example.FredericROMAssets.NO_ADS_LIFETIME_PRODUCT_ID:
                Saver.Instance.OnAdsRemoved(true);
                break;

            case Soomla.Store.Example.FredericROMAssets.BONUS_LEVELS_PRODUCT_ID:
                Saver.Instance.OnBonusLevelBought(true);
                break;   
        }
    }

    public void onMarketRefund (PurchasableVirtualItem pvi) 
    {
        if (global::DebuggerLog.Soomla) 
        {
            Debug.Log("onMarketRefund");
        }
        OnTransactionFinished();
    }
    
    public void onItemPurchased (PurchasableVirtualItem pvi, string payload) 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onItemPurchased " + pvi.Name);
        }

        // Grants by product id in the same way as onMarketPurchase, then ends the transaction.
        switch (pvi.ID)
        {
            case Soomla.Store.Example.FredericROMAssets.NO_ADS_LIFETIME_PRODUCT_ID:
                Saver.Instance.OnAdsRemoved(true);
                break;

            case Soomla.Store.Example.FredericROMAssets.BONUS_LEVELS_PRODUCT_ID:
                Saver.Instance.OnBonusLevelBought(true);
                break;
        }

        OnTransactionFinished();
    }
    
    public void onGoodEquipped (EquippableVG good) 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onGoodEquipped");
        }
    }
    
    public void onGoodUnequipped (EquippableVG good) 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onGoodUnequipped");
        }
    }
    
    public void onGoodUpgrade (VirtualGood good, UpgradeVG currentUpgrade) 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onGoodUpgrade");
        }
    }
    
    public void onBillingSupported () 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onBillingSupported");
        }

        billigSupported = true;
    }
    
    public void onBillingNotSupported () 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onBillingNotSupported");
        }

        billigSupported = false;
    }
    
    public void onMarketPurchaseStarted (PurchasableVirtualItem pvi)
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onMarketPurchaseStarted " + pvi.ID);
        }
    }
    
    public void onItemPurchaseStarted (PurchasableVirtualItem pvi)
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onMarketPurchaseStarted");
        }
    }
    
    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onMarketPurchaseCancelled");
        }
        OnTransactionFinished();
    }
    
    public void onUnexpectedErrorInStore (string message) 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onUnexpectedErrorInStore");
        }

        OnTransactionFinished();
    }

    public void onCurrencyBalanceChanged (VirtualCurrency virtualCurrency , int balance, int amountAdded) 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onCurrencyBalanceChanged");
        }
    }


    public void onGoodBalanceChanged (VirtualGood good, int balance, int amountAdded) 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onGoodBalanceChanged " + good.ID + ", balance " + balance);
        }
    }

    public void onRestoreTransactionsStarted() 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onRestoreTransactionsStarted");
        }
    }

    public void onRestoreTransactionsFinished(bool success) 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onRestoreTransactionsFinished " + success);
        }

        // A successful restore reads both balances back from the inventory and pushes them to
        // Saver, so a flag can also be set to false.
        if (success)
        {
            if (global::DebuggerLog.Soomla)
            {
                Debug.Log(string.Format("Store report, Advertisements: {0}, Bonus Level {1}", AdvertisementsRemoved, BonusLevelBought));
            }
            Saver.Instance.OnAdsRemoved( AdvertisementsRemoved);
            Saver.Instance.OnBonusLevelBought(BonusLevelBought);
        }

        OnTransactionFinished();
    }

  

    /// <summary>
    /// True when the inventory holds at least one no-ads good; any exception from the lookup is
    /// logged and counts as not owned.
    /// </summary>
    public bool AdvertisementsRemoved
    {
        get
        {
           try
           {
                return StoreInventory.GetItemBalance(Soomla.Store.Example.FredericROMAssets.NO_ADS_LIFETIME_PRODUCT_ID) > 0;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return false;
        }
    }

    /// <summary>
    /// Same rule as AdvertisementsRemoved, applied to the bonus-level good.
    /// </summary>
    public bool BonusLevelBought
    {
        get
        {
            try
            {
                return StoreInventory.GetItemBalance(Soomla.Store.Example.FredericROMAssets.BONUS_LEVELS_PRODUCT_ID) > 0;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return false;
        }
    }

    public void onSoomlaStoreInitialized() 
    {
        if (global::DebuggerLog.Soomla)
        {
            Debug.Log("onSoomlaStoreInitialized");
        }
    }

    /// <summary>
    /// Shared exit point that tells Saver a store flow has finished, whatever its outcome.
    /// </summary>
    void OnTransactionFinished()
    {
        Saver.Instance.OnTransactionFinished();
    }

    /// <summary>
    /// Subscribed in Awake but does nothing, as does onIabServiceStopped.
    /// </summary>
    public void onIabServiceStarted()
    {
    }

    public void onIabServiceStopped()
    {
    }


}
