// Stand-in for the Soomla Store SDK (in-app billing), which no package registry serves: the
// catalogue's types, as the game's catalogue (src/Soomla/Store/Example) builds it.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public abstract class PurchaseType
    {
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public PurchaseWithMarket(string productId, double price)
        {
        }
    }

    public abstract class VirtualItem
    {
        public string ID;
        public string Name;
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
    }

    /// <summary>
    /// A good bought once and kept.
    /// </summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
        {
            Name = name;
            ID = itemId;
        }
    }

    public class EquippableVG : VirtualGood
    {
    }

    public class UpgradeVG : VirtualGood
    {
    }

    public class VirtualCurrency : VirtualItem
    {
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
    }

    public class VirtualCategory
    {
        public VirtualCategory(string name, List<string> goodItemIds)
        {
        }
    }

    public interface IStoreAssets
    {
        VirtualGood[] GetGoods();
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string itemId)
            : base("No item with id '" + itemId + "' is in the store's catalogue.")
        {
        }
    }
}
