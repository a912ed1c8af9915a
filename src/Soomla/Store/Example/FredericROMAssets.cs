/*
 * Store catalogue passed to SoomlaStore.Initialize. It holds two lifetime goods, one that removes
 * ads and one that unlocks bonus levels, each bought through the market for 0.99 under its own
 * product id. It also holds an empty general category and no currencies or currency packs.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;


namespace Soomla.Store.Example
{
    public class FredericROMAssets : IStoreAssets
    {

        /// <summary>
        /// Each constant is both the item id and the market product id, and SoomlaStoreManager's
        /// switch statements match on it to grant purchases.
        /// </summary>
        public const  string NO_ADS_LIFETIME_PRODUCT_ID = "com.forever.from.removeads";
        public const  string BONUS_LEVELS_PRODUCT_ID = "com.forever.from.bonuslevel";

        public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory (
            "General", new List<string>() {}
        );

        public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
            "No Ads", 							           // name
            "No More Ads!",                                // description
            NO_ADS_LIFETIME_PRODUCT_ID, 				   // item id
             new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 0.99)
        );


        public static VirtualGood BONUS_LEVELS_LTVG = new LifetimeVG(
            "Bonus Levels", 							   // name
            "Additional two bonus levels",                 // description
            BONUS_LEVELS_PRODUCT_ID, 				       // item id
             new PurchaseWithMarket(BONUS_LEVELS_PRODUCT_ID, 0.99)
        );

        public int GetVersion()
        {
            return 0;
        }

        public VirtualCurrency[] GetCurrencies() 
        {
            return new VirtualCurrency[]{};
        }

        public VirtualGood[] GetGoods()
        {
            return new VirtualGood[] { NO_ADS_LTVG, BONUS_LEVELS_LTVG};
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new VirtualCurrencyPack[] {  };
        }

        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[] { GENERAL_CATEGORY };
        }
    }
}
