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
        public readonly string ProductId;
        public readonly double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public abstract class VirtualItem
    {
        public string ID;
        public string Name;
        public string Description;
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;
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
            Description = description;
            ID = itemId;
            PurchaseType = purchaseType;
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
        public readonly string Name;
        public readonly List<string> GoodItemIds;

        public VirtualCategory(string name, List<string> goodItemIds)
        {
            Name = name;
            GoodItemIds = goodItemIds;
        }
    }

    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string itemId)
            : base("No item with id '" + itemId + "' is in the store's catalogue.")
        {
        }
    }
}
