using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace IAP
{
    /// <summary>
    /// Registers the sellable products with Unity Purchasing and grants content when a purchase is
    /// processed. The controller references are static, so later instances skip initialization once
    /// the references are set.
    /// </summary>
    public class InAppManager : MonoBehaviour, IStoreListener
    {
        private static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        // Product identifiers for all products capable of being purchased: "convenience" general identifiers for use with Purchasing, and their store-specific identifier counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)
        public static readonly string[,] pSkinSet = new string[,] {
            { "pur_skinset1", "pur_skinset1_spore3d", "4" },
            { "pur_skinset2", "pur_skinset2_spore3d", "8" },
            { "pur_skinset3", "pur_skinset3_spore3d", "12" }
        };
        /// <summary>
        /// Same layout as pSkinSet: the product id registered with the store, a second id, and the
        /// count reported through OnPlayerBoughtInAppPurchase. The row index selects the pack
        /// given.
        /// </summary>
        public static readonly string[,] pStarterPack = new string[,] {
            { "pur_starterpack1", "pur_starterpack1_spore3d", "2" }
        };
        public const string pMoney5000 = "pur_money_5000";
        public const string pMoney5000AtSite = "pur_money_5000_spore3d";
        public const string pMoney25000 = "pur_money_25000";
        public const string pMoney25000AtSite = "pur_money_25000_spore3d";
        public const string pSpecMoney5 = "pur_specmoney_5";
        public const string pSpecMoney5AtSite = "pur_specmoney_5_spore3d";
        public const string pSpecMoney25 = "pur_specmoney_25";
        public const string pSpecMoney25AtSite = "pur_specmoney_25_spore3d";
        public const string pNoAds = "pur_no_ads";
        public const string pNoAdsAtSite = "pur_no_ads_spore3d";
        public const string pRareLootbox5 = "pur_rarelb_5";
        public const string pRareLootbox5AtSite = "pur_rarelb_5_spore3d";
        public const string pRareLootbox25 = "pur_rarelb_25";
        public const string pRareLootbox25AtSite = "pur_rarelb_25_spore3d";
        public const string pDifferentLootbox15 = "pur_differentlb_15";
        public const string pDifferentLootbox15AtSite = "pur_differentlb_15_spore3d";
        public const string pDifferentLootbox75 = "pur_differentlb_75";
        public const string pDifferentLootbox75AtSite = "pur_differentlb_75_spore3d";

        void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }

            // realtimeSinceStartup restarts at 0 on each launch, so a deadline saved by a previous
            // run would block purchases. Clearing it here prevents that.
            PlayerPrefs.DeleteKey("Pur_DoubleClick");
        }

        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                return;
            }

            // Create a builder with the products this game sells, then hand it to Unity Purchasing.
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Only column 0 is registered. ProcessPurchase matches these ids with an ordinal
            // comparison, so they must match exactly.
            for (int i = 0; i < pSkinSet.GetLength(0); i++)
            {
                builder.AddProduct(pSkinSet[i, 0], ProductType.NonConsumable);
            }
            for (int i = 0; i < pStarterPack.GetLength(0); i++)
            {
                builder.AddProduct(pStarterPack[i, 0], ProductType.NonConsumable);
            }
            builder.AddProduct(pMoney5000, ProductType.Consumable);
            builder.AddProduct(pMoney25000, ProductType.Consumable);
            builder.AddProduct(pSpecMoney5, ProductType.Consumable);
            builder.AddProduct(pSpecMoney25, ProductType.Consumable);
            builder.AddProduct(pRareLootbox5, ProductType.Consumable);
            builder.AddProduct(pRareLootbox25, ProductType.Consumable);
            builder.AddProduct(pDifferentLootbox15, ProductType.Consumable);
            builder.AddProduct(pDifferentLootbox75, ProductType.Consumable);
            // The non-consumable items are owned once per account, while currency and lootbox
            // items can be bought again.
            builder.AddProduct(pNoAds, ProductType.NonConsumable);
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyProductID(string productId)
        {
            // Clicks within 2 seconds of the last accepted one are ignored, e.g. a click at 10.0
            // blocks until 12.0. The deadline is set before the store is checked, so a click that
            // finds no product still starts the wait.
            if (PlayerPrefs.GetFloat("Pur_DoubleClick") > Time.realtimeSinceStartup)
            {
                return;
            }
            PlayerPrefs.SetFloat("Pur_DoubleClick", Time.realtimeSinceStartup + 2);
            // If the stores throw an unexpected exception, use try..catch to protect my code
            try
            {
                // If Purchasing has been initialized ...
                if (IsInitialized())
                {
                    // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                    Product product = m_StoreController.products.WithID(productId);

                    // If the look up found a product for this device's store and that product is ready to be sold ... 
                    if (product != null && product.availableToPurchase)
                    {
                        // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                        m_StoreController.InitiatePurchase(product);
                    }
                }
            }
            catch { }
        }


        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                return;
            }
        }

        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        /// <summary>
        /// Called by Unity Purchasing for each purchase. Content is granted through MI_Menu.Link,
        /// so the menu must exist when this runs. The number reported with
        /// OnPlayerBoughtInAppPurchase is not the item count, e.g. 25000 currency reports 4.
        /// Returning Complete confirms the purchase to the store. If a grant throws first, nothing
        /// is returned and the purchase stays unconfirmed.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            if (String.Equals(args.purchasedProduct.definition.id, pMoney5000, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.PlayerData.AddPlayerDNA(5000);
                DelegatesManager.OnPlayerBoughtInAppPurchase(1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pMoney25000, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.PlayerData.AddPlayerDNA(25000);
                DelegatesManager.OnPlayerBoughtInAppPurchase(4);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pSpecMoney5, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.PlayerData.AddLVLPoints(5);
                DelegatesManager.OnPlayerBoughtInAppPurchase(1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pSpecMoney25, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.PlayerData.AddLVLPoints(25);
                DelegatesManager.OnPlayerBoughtInAppPurchase(4);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pRareLootbox5, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type3, 5);
                DelegatesManager.OnPlayerBoughtInAppPurchase(1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pRareLootbox25, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type3, 25);
                DelegatesManager.OnPlayerBoughtInAppPurchase(4);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pDifferentLootbox15, StringComparison.Ordinal))
            {
                // The 15 pack gives 5 of each of three lootbox types, and the 75 pack gives 25 of
                // each.
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type1, 5);
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type2, 5);
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type3, 5);
                DelegatesManager.OnPlayerBoughtInAppPurchase(2);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pDifferentLootbox75, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type1, 25);
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type2, 25);
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type3, 25);
                DelegatesManager.OnPlayerBoughtInAppPurchase(7);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, pNoAds, StringComparison.Ordinal))
            {
                // The no-ads flag persists in PlayerPrefs, and the banner is also turned off for
                // the current session right away.
                PlayerPrefs.SetInt("Data_NoAds", 315);
                AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Session);
                DelegatesManager.OnPlayerBoughtInAppPurchase(1);
            }

            // Skin sets and starter packs are checked after the fixed ids, and their ids never
            // equal those, so only one grant runs. TryParse overwrites the preset 1 and reports 0
            // when the third column is not a number.
            for (int i = 0; i < pSkinSet.GetLength(0); i++)
            {
                if (String.Equals(args.purchasedProduct.definition.id, pSkinSet[i, 0], StringComparison.Ordinal))
                {
                    int tempValue = 1;
                    Int32.TryParse(pSkinSet[i, 2], out tempValue);
                    MI_Menu.Link.Store.subInAppPurchases.GiveIAPSet(i);
                    DelegatesManager.OnPlayerBoughtInAppPurchase(tempValue);
                }
            }
            for (int i = 0; i < pStarterPack.GetLength(0); i++)
            {
                if (String.Equals(args.purchasedProduct.definition.id, pStarterPack[i, 0], StringComparison.Ordinal))
                {
                    int tempValue = 1;
                    Int32.TryParse(pStarterPack[i, 2], out tempValue);
                    MI_Menu.Link.Store.subInAppPurchases.GiveIAPStarterPack(i);
                    DelegatesManager.OnPlayerBoughtInAppPurchase(tempValue);
                }
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
        }
    }
}
