// Stand-in for Soomla Store (in-app billing service, not rebuilt): the store assets, the inventory of goods kept in
// Soomla's key-value storage, and a market that answers unpaid: every market purchase ends cancelled, a restore
// finishes with nothing bought. Goods paid with a virtual item of amount 0 (free goods, gifts) are given by code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public static class StoreSettings
    {
        public static string AndroidPublicKey = "";
    }

    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    // The game uses no currencies, packs or categories: these types only name the asset lists.
    public class VirtualCurrency { }
    public class VirtualCurrencyPack { }
    public class VirtualCategory { }

    public abstract class VirtualItem
    {
        public string Name { get; }
        public string Description { get; }
        public string ItemId { get; }

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType { get; }

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    // A good owned once and for ever: its balance is 0 or 1.
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public abstract class PurchaseType
    {
        internal abstract void Buy(VirtualGood good, string payload);
    }

    // A product of the market. Its price text comes from the market's product details, which this market never gives.
    public class MarketItem
    {
        public string ProductId { get; }
        public double Price { get; }
        public string MarketPriceAndCurrency { get; }

        internal MarketItem(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem { get; }

        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem(productId, price);
        }

        internal override void Buy(VirtualGood good, string payload)
        {
            SoomlaStore.BuyMarketItem(MarketItem.ProductId, payload);
        }
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId { get; }
        public int Amount { get; }

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }

        // Pays Amount of the target item (nothing when 0) and gives the good.
        internal override void Buy(VirtualGood good, string payload)
        {
            if (Amount > 0)
            {
                if (StoreInventory.GetItemBalance(TargetItemId) < Amount)
                    throw new InvalidOperationException("Not enough " + TargetItemId + " to buy " + good.ItemId);
                StoreInventory.TakeItem(TargetItemId, Amount);
            }
            StoreInventory.GiveItem(good.ItemId, 1);
            StoreEvents.OnItemPurchased(good, payload);
        }
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string lookupBy, string lookupVal)
            : base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) { }
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
        // Never raised: the market stand-in gives no product details.
        public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<int> OnUnexpectedStoreError = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
    }

    public static class StoreInfo
    {
        static Dictionary<string, VirtualGood> goods;

        internal static bool Initialized => goods != null;

        internal static void SetStoreAssets(IStoreAssets assets)
        {
            goods = new Dictionary<string, VirtualGood>();
            foreach (VirtualGood good in assets.GetGoods()) goods[good.ItemId] = good;
        }

        public static VirtualGood GetItemByItemId(string itemId)
        {
            VirtualGood good;
            if (goods == null || !goods.TryGetValue(itemId, out good)) throw new VirtualItemNotFoundException("ItemId", itemId);
            return good;
        }

        public static VirtualGood GetPurchasableItemWithProductId(string productId)
        {
            if (goods != null)
                foreach (VirtualGood good in goods.Values)
                    if (good.PurchaseType is PurchaseWithMarket market && market.MarketItem.ProductId == productId) return good;
            throw new VirtualItemNotFoundException("ProductId", productId);
        }
    }

    public static class StoreInventory
    {
        static string BalanceKey(string itemId) => "good." + itemId + ".balance";

        public static int GetItemBalance(string itemId)
        {
            StoreInfo.GetItemByItemId(itemId);
            return int.TryParse(KeyValueStorage.GetValue(BalanceKey(itemId)), out int balance) ? balance : 0;
        }

        public static void GiveItem(string itemId, int amount) => ChangeBalance(itemId, amount);

        public static void TakeItem(string itemId, int amount) => ChangeBalance(itemId, -amount);

        public static void BuyItem(string itemId, string payload = "")
        {
            VirtualGood good = StoreInfo.GetItemByItemId(itemId);
            good.PurchaseType.Buy(good, payload);
        }

        // Every good is a LifetimeVG, so the balance stays between 0 and 1.
        static void ChangeBalance(string itemId, int amount)
        {
            VirtualGood good = StoreInfo.GetItemByItemId(itemId);
            int old = GetItemBalance(itemId);
            int balance = Math.Clamp(old + amount, 0, 1);
            KeyValueStorage.SetValue(BalanceKey(itemId), balance.ToString());
            StoreEvents.OnGoodBalanceChanged(good, balance, balance - old);
        }
    }

    public static class SoomlaStore
    {
        // Takes the goods of the assets (again on each call) and reports the store initialized.
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.SetStoreAssets(storeAssets);
            Debug.Log("Soomla Store: initialized, assets version " + storeAssets.GetVersion());
            StoreEvents.OnSoomlaStoreInitialized();
        }

        // The market stand-in needs no billing service kept open: starting and stopping it is only logged.
        public static void StartIabServiceInBg()
        {
            Debug.Log("Soomla Store: billing service started");
        }

        public static void StopIabServiceInBg()
        {
            Debug.Log("Soomla Store: billing service stopped");
        }

        // The purchase starts and the market answers unpaid: it ends cancelled.
        public static void BuyMarketItem(string productId, string payload)
        {
            if (!MarketReady()) return;
            VirtualGood good = StoreInfo.GetPurchasableItemWithProductId(productId);
            StoreEvents.OnMarketPurchaseStarted(good);
            Debug.Log("Soomla Store: market purchase of " + productId + " not paid, cancelled");
            StoreEvents.OnMarketPurchaseCancelled(good);
        }

        // Nothing was ever bought on the market, so nothing is restored; the market answers on the next frame.
        public static void RestoreTransactions()
        {
            if (!MarketReady()) return;
            StoreEvents.OnRestoreTransactionsStarted();
            new GameObject("SoomlaMarketAnswer").AddComponent<MarketAnswer>().Answer = () => StoreEvents.OnRestoreTransactionsFinished(true);
        }

        static bool MarketReady()
        {
            if (StoreInfo.Initialized) return true;
            Debug.LogError("Soomla Store: the market is asked before the store is initialized");
            StoreEvents.OnUnexpectedStoreError(0);
            return false;
        }
    }

    // The billing service's answer, raised on a later frame as the service's callbacks are.
    class MarketAnswer : MonoBehaviour
    {
        internal Action Answer;

        void Update()
        {
            Answer();
            Destroy(gameObject);
        }
    }
}
