// Stand-in for the Unity IAP store: a billing service that cannot take money here, so every
// purchase answers unpaid (OnPurchaseFailed). Only a test may make it answer paid, through
// UnityPurchasing.AnswerPaidForTests. It has no price list.
using System.Collections.Generic;

// Nothing here is called; the one type only makes `using UnityEngine.Purchasing.Security;` compile.
namespace UnityEngine.Purchasing.Security
{
    static class Placeholder
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(System.Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;
    }

    public class ProductMetadata
    {
        /// <summary>
        /// The same fixed text for every product, where Unity IAP gives the price the store
        /// reports.
        /// </summary>
        public string localizedPriceString = "no price (stand-in store has no price list)";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static bool answerPaid;

        // For tests only: makes InitiatePurchase answer paid. Nothing else may call it.
        public static void AnswerPaidForTests(bool paid)
        {
            answerPaid = paid;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener, products = builder.products };
            // Calls OnInitialized before returning, with the store as both controller and
            // extension provider; Unity IAP initialises asynchronously and may call
            // OnInitializeFailed instead.
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public IStoreListener listener;
        public ProductCollection products { get; set; }
        readonly List<Product> bought = new List<Product>();

        public void InitiatePurchase(Product product)
        {
            // The listener hears the outcome before InitiatePurchase returns, whereas in Unity IAP
            // the answer comes later, once the store replies.
            if (!UnityPurchasing.answerPaid)
            {
                Debug.Log("Store: '" + product.definition.id + "' not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            Debug.Log("Store: '" + product.definition.id + "' paid");
            if (!bought.Contains(product))
                bought.Add(product);
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>()
        {
            return this is T extension ? extension : default;
        }

        // Hands back every product paid for on this store.
        public void RestoreTransactions(System.Action<bool> callback)
        {
            foreach (Product product in bought)
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            callback(true);
        }
    }
}
