// Stand-in for the in-app purchasing plug-in (UnityEngine.Purchasing): a store holding the
// products added to the builder, each with a plain local price. It is a billing service that
// answers unpaid: InitiatePurchase always ends in OnPurchaseFailed. Only a test's own call,
// UnityPurchasing.TestReportPurchase, makes it report a purchase (ProcessPurchase). Restoring
// restores nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T> () where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions (Action<bool> callback);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance () {
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance (IPurchasingModule first, params IPurchasingModule[] rest) {
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type) {
			if (definitions.Find(d => d.id == id) == null) {
				definitions.Add(new ProductDefinition(id));
			}
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }

		internal ProductDefinition (string id) {
			this.id = id;
			storeSpecificId = id;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }

		internal ProductMetadata (string localizedPriceString) {
			this.localizedPriceString = localizedPriceString;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }

		internal Product (ProductDefinition definition) {
			this.definition = definition;
			// A plain local price from the id alone: promo products "$0.99", the others "$1.99".
			metadata = new ProductMetadata(definition.id.StartsWith("promo_", StringComparison.Ordinal) ? "$0.99" : "$1.99");
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		readonly List<Product> list;

		internal ProductCollection (List<Product> list) {
			this.list = list;
		}

		/// <summary>The product with that id, or null.</summary>
		public Product WithID (string id) {
			return list.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs (Product purchasedProduct) {
			this.purchasedProduct = purchasedProduct;
		}
	}

	public static class UnityPurchasing
	{
		static Store store;

		/// <summary>Opens the store with the builder's products and answers OnInitialized at once.</summary>
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			store = new Store(listener, new ProductCollection(builder.definitions.ConvertAll(d => new Product(d))));
			Debug.Log("Store: initialized with " + builder.definitions.Count + " products");
			listener.OnInitialized(store, store);
		}

		/// <summary>Only for a test's own call: the store reports that product as bought
		/// (the listener's ProcessPurchase). Nothing else in the game or the host reaches it.</summary>
		public static void TestReportPurchase (string productId) {
			Product product = store == null ? null : store.products.WithID(productId);
			if (product == null) {
				Debug.Log("Store: no product " + productId + " to report");
				return;
			}
			Debug.Log("Store: test reports a purchase of " + productId);
			store.listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		internal static void Reset () {
			store = null;
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal readonly IStoreListener listener;
			public ProductCollection products { get; private set; }

			internal Store (IStoreListener listener, ProductCollection products) {
				this.listener = listener;
				this.products = products;
			}

			/// <summary>The billing service: no payment is ever made, so the answer is unpaid.</summary>
			public void InitiatePurchase (Product product) {
				Debug.Log("Store: purchase of " + (product == null ? "nothing" : product.definition.id) + " not paid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T> () where T : IStoreExtension {
				return this is T extension ? extension : default(T);
			}

			public void RestoreTransactions (Action<bool> callback) {
				Debug.Log("Store: no purchases to restore");
				callback(true);
			}
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	// Only named by a using directive in src.
}
