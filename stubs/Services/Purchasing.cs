// Stand-in for Unity IAP (UnityEngine.Purchasing). Not the real store: no payment is ever taken.
// Every purchase is answered unpaid (OnPurchaseFailed, PaymentDeclined) unless a test's own call
// sets StandInStore.AnswerPaid = true; then the listener's ProcessPurchase gets the product.
// Purchase requests are kept in StandInStore.Requests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        /// <summary>Only a test may set this. False: every purchase and restore is answered unpaid.</summary>
        public static bool AnswerPaid;
        /// <summary>Product ids of the purchases asked for, in order.</summary>
        public static readonly List<string> Requests = new List<string>();
    }

    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    // A product's id in each store; one store stands in for them all, so the game's own id is used.
    public class IDs : IEnumerable
    {
        readonly List<(string id, string[] stores)> ids = new List<(string, string[])>();
        public void Add(string id, params string[] stores) => ids.Add((id, stores));
        IEnumerator IEnumerable.GetEnumerator() => ids.GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) => this.id = id;
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true here; the real product reports false when the store has no such product for
        /// sale.
        /// </summary>
        public bool availableToPurchase => true;
        internal Product(ProductDefinition definition) => this.definition = definition;
    }

    public class ProductCollection
    {
        readonly List<Product> all;
        internal ProductCollection(List<Product> all) => this.all = all;
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product(new ProductDefinition(id)));
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products);
            // Initialization always succeeds, synchronously inside this call; the real store
            // answers later and can call OnInitializeFailed.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, List<Product> list) { this.listener = listener; products = new ProductCollection(list); }

            public void InitiatePurchase(Product product)
            {
                StandInStore.Requests.Add(product.definition.id);
                // The result of ProcessPurchase is ignored, so Pending leaves nothing waiting,
                // unlike Unity IAP.
                if (StandInStore.AnswerPaid) listener.ProcessPurchase(new PurchaseEventArgs(product));
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
            /// <summary>
            /// Restore only answers the callback; no restored product reaches ProcessPurchase, as
            /// it does in Unity IAP on Apple.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(StandInStore.AnswerPaid);
        }
    }
}
