// Stand-in for Unity In-App Purchasing (UnityEngine.Purchasing) and the store behind it, which
// can't be had here: only the members IapManager calls. It answers unpaid: a purchase fails as
// declined and a restore finds nothing bought. Its products are priced in the currency of the
// machine's region. It tells the listener that it is ready at the next frame, as a store does.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Only the currency code is kept in this stub, while Unity's ProductMetadata also carries
        /// the localized price, title and description.
        /// </summary>
        public string isoCurrencyCode { get; }
        public ProductMetadata(string isoCurrencyCode) { this.isoCurrencyCode = isoCurrencyCode; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The modules passed in are ignored in this stub; in Unity IAP they pick the store that
        /// the builder configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            string region = CultureInfo.CurrentCulture.Name;
            string currency = region == "" ? RegionInfo.CurrentRegion.ISOCurrencySymbol
                : new RegionInfo(CultureInfo.CreateSpecificCulture(region).Name).ISOCurrencySymbol;
            foreach (ProductDefinition d in builder.products) store.products.all.Add(new Product(d, new ProductMetadata(currency)));
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public Store(IStoreListener listener) { this.listener = listener; }

            /// <summary>
            /// ProcessPurchase is never called in this stub, so nothing is ever bought; the real
            /// store shows its purchase dialog and calls ProcessPurchase when the payment succeeds.
            /// </summary>
            public void InitiatePurchase(string productId)
            {
                Engine.Print("store", "purchase " + productId + ": declined");
                Engine.Later(() => listener.OnPurchaseFailed(products.WithID(productId), PurchaseFailureReason.PaymentDeclined));
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void RestoreTransactions(Action<bool> callback)
            {
                Engine.Print("store", "restore: nothing bought");
                Engine.Later(() => callback(true));
            }
        }
    }
}
