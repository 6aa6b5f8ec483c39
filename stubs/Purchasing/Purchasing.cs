// Stand-in for Unity In-App Purchasing. No store is reached, and the store answers unpaid: every
// purchase fails with a line that says so. Only a test's own call to Store.PayNextPurchase makes
// the next one succeed; no start, setting or scene calls it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class SubscriptionInfo { }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialize calls OnInitialized before it returns and never calls OnInitializeFailed,
            // whereas Unity IAP initializes asynchronously and can report failure.
            listener.OnInitialized(new Store(listener, builder.products), new Store(listener, builder.products));
        }
    }

    /// <summary>The store stand-in: unpaid unless a test has called PayNextPurchase.</summary>
    public class Store : IStoreController, IExtensionProvider
    {
        static bool payNext;
        readonly IStoreListener listener;
        readonly List<ProductDefinition> products;

        static Store() { Engine.ResetHook += () => payNext = false; }

        internal Store(IStoreListener listener, List<ProductDefinition> products)
        {
            this.listener = listener;
            this.products = products;
        }

        /// <summary>For tests only: the next purchase is paid.</summary>
        public static void PayNextPurchase() { payNext = true; }

        public void InitiatePurchase(string productId)
        {
            Product product = new Product { definition = products.Find(p => p.id == productId) ?? new ProductDefinition { id = productId } };
            if (!payNext)
            {
                Console.WriteLine("Store: purchase of " + productId + " failed: payment declined");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            payNext = false;
            // The listener's answer is ignored, so Pending ends the purchase like Complete; Unity
            // IAP keeps a pending purchase and delivers it again until it is confirmed.
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}
