/*
 * Stand-in for Unity IAP (namespace UnityEngine.Purchasing: the app-store billing service, an outside
 * service, not rebuilt), written from its caller IapManager for headless runs. It answers as the
 * store answers a user who does not pay:
 * - Initialize hands the listener, at the next frame, a controller holding the builder's products
 *   (each available to purchase, at the sandbox price "$0.01", with no receipt), or
 *   OnInitializeFailed(NoProductsAvailable) when the builder has none;
 * - InitiatePurchase ends at the next frame in OnPurchaseFailed(product, UserCancelled): the payment
 *   sheet is closed without paying; an unknown product fails with ProductUnavailable, and a second
 *   purchase while one is under way with ExistingPurchasePending;
 * - RestoreTransactions succeeds (true) at the next frame, re-delivering through ProcessPurchase
 *   only products bought in this run: for a user who never paid, none.
 * No key, setting or environment variable makes it pay. Only the tests may, through the internal
 * flag UnityPurchasing.sPaid (visible to the tests project): then a purchase gives the product a
 * receipt and calls ProcessPurchase on the listener. Each step is logged as "[Store] ...".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityStandIn;

[assembly: InternalsVisibleTo("Program.Tests")]

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        ExistingPurchasePending,
        ProductUnavailable,
        UserCancelled
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public partial class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule sInstance = new StandardPurchasingModule();

        StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return sInstance;
        }
    }

    public partial class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }

    public partial class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; private set; }
    }

    public partial class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata("$0.01");
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }

        public bool hasReceipt
        {
            get { return receipt != null; }
        }

        public string receipt { get; internal set; }

        internal string transactionID { get; set; }
    }

    public partial class ProductCollection
    {
        readonly Product[] mProducts;

        internal ProductCollection(Product[] products)
        {
            mProducts = products;
        }

        public Product[] all
        {
            get { return mProducts; }
        }

        public Product WithID(string id)
        {
            foreach (Product product in mProducts)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }
    }

    public partial class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public partial class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> mProducts = new List<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            foreach (ProductDefinition existing in mProducts)
            {
                if (existing.id == id)
                {
                    return this;
                }
            }
            mProducts.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static partial class UnityPurchasing
    {
        // Only tests set this (the user pays); nothing else in the program or its settings can.
        internal static bool sPaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.mProducts)
            {
                products.Add(new Product(definition));
            }
            Debug.Log("[Store] initializing with " + products.Count + " products");
            NextFrame.Run(() =>
            {
                if (products.Count == 0)
                {
                    Debug.Log("[Store] initialization failed: NoProductsAvailable");
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                StoreController controller = new StoreController(listener, new ProductCollection(products.ToArray()));
                Debug.Log("[Store] initialized");
                listener.OnInitialized(controller, controller);
            });
        }
    }

    // The store's side: purchases, and the Apple extension's restore.
    internal sealed partial class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener mListener;
        readonly ProductCollection mProducts;
        bool mPurchasing;
        int mTransactions;

        internal StoreController(IStoreListener listener, ProductCollection products)
        {
            mListener = listener;
            mProducts = products;
        }

        public ProductCollection products
        {
            get { return mProducts; }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || mProducts.WithID(product.definition.id) != product)
            {
                Debug.Log("[Store] purchase failed: ProductUnavailable");
                NextFrame.Run(() => mListener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (mPurchasing)
            {
                Debug.Log("[Store] purchase of " + product.definition.id + " failed: ExistingPurchasePending");
                NextFrame.Run(() => mListener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            mPurchasing = true;
            Debug.Log("[Store] purchase of " + product.definition.id + " started");
            NextFrame.Run(() =>
            {
                mPurchasing = false;
                if (!UnityPurchasing.sPaid)
                {
                    Debug.Log("[Store] purchase of " + product.definition.id + " failed: UserCancelled (not paid)");
                    mListener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                mTransactions++;
                product.transactionID = "standin-transaction-" + mTransactions;
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.id + "\"}";
                Debug.Log("[Store] purchase of " + product.definition.id + " paid");
                mListener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[Store] restoring transactions");
            NextFrame.Run(() =>
            {
                foreach (Product product in mProducts.all)
                {
                    if (product.hasReceipt && product.definition.type != ProductType.Consumable)
                    {
                        Debug.Log("[Store] restored " + product.definition.id);
                        mListener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                }
                Debug.Log("[Store] restore finished");
                if (callback != null)
                {
                    callback(true);
                }
            });
        }
    }
}
