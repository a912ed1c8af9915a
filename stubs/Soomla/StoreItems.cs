// Stand-in for the Soomla Store SDK (in-app billing), which no package registry serves:
// the catalogue types the project's FredericROMAssets and SoomlaStoreManager use.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    /// <summary>
    /// How an item is paid for.
    /// </summary>
    public abstract class PurchaseType
    {
    }

    /// <summary>
    /// Paid through the platform's market (Google Play and the like) under a product id.
    /// </summary>
    public class PurchaseWithMarket : PurchaseType
    {
        public PurchaseWithMarket(string productId, double price)
        {
            if (string.IsNullOrEmpty(productId))
            {
                throw new ArgumentException("A market product id is needed.", "productId");
            }
            if (price < 0)
            {
                throw new ArgumentOutOfRangeException("price", price, "A price cannot be negative.");
            }
            ProductId = productId;
            Price = price;
        }

        public string ProductId { get; private set; }

        public double Price { get; private set; }
    }

    /// <summary>
    /// Anything the store keeps a balance of, known by its item id.
    /// </summary>
    public abstract class VirtualItem
    {
        protected VirtualItem(string name, string description, string itemId)
        {
            if (string.IsNullOrEmpty(itemId))
            {
                throw new ArgumentException("An item id is needed.", "itemId");
            }
            Name = name;
            Description = description;
            ID = itemId;
        }

        public string ID { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }
    }

    /// <summary>
    /// An item that can be bought, and how.
    /// </summary>
    public abstract class PurchasableVirtualItem : VirtualItem
    {
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            if (purchaseType == null)
            {
                throw new ArgumentNullException("purchaseType");
            }
            PurchaseType = purchaseType;
        }

        public PurchaseType PurchaseType { get; private set; }
    }

    /// <summary>
    /// A good (as opposed to a currency).
    /// </summary>
    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }

        /// <summary>
        /// The highest balance this good can have; null when it has no limit.
        /// </summary>
        internal virtual int? MaxBalance
        {
            get { return null; }
        }
    }

    /// <summary>
    /// A good bought once and kept for good: its balance is 0 or 1.
    /// </summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }

        internal override int? MaxBalance
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// A lifetime good that can also be equipped.
    /// </summary>
    public class EquippableVG : LifetimeVG
    {
        public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    /// <summary>
    /// One upgrade level of another good.
    /// </summary>
    public class UpgradeVG : LifetimeVG
    {
        public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    /// <summary>
    /// A currency: not bought itself, only through packs.
    /// </summary>
    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId)
            : base(name, description, itemId)
        {
        }
    }

    /// <summary>
    /// A pack of currency bought through a purchase type.
    /// </summary>
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    /// <summary>
    /// A named group of goods, by their item ids.
    /// </summary>
    public class VirtualCategory
    {
        public VirtualCategory(string name, List<string> goodItemIds)
        {
            Name = name;
            GoodItemIds = goodItemIds != null ? new List<string>(goodItemIds) : new List<string>();
        }

        public string Name { get; private set; }

        public List<string> GoodItemIds { get; private set; }
    }

    /// <summary>
    /// The game's catalogue, handed to SoomlaStore.Initialize.
    /// </summary>
    public interface IStoreAssets
    {
        int GetVersion();

        VirtualCurrency[] GetCurrencies();

        VirtualGood[] GetGoods();

        VirtualCurrencyPack[] GetCurrencyPacks();

        VirtualCategory[] GetCategories();
    }

    /// <summary>
    /// Thrown when an item id is not in the catalogue the store was initialized with.
    /// </summary>
    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string itemId)
            : base("No item with id '" + itemId + "' is in the store's catalogue.")
        {
            ItemId = itemId;
        }

        public string ItemId { get; private set; }
    }
}
