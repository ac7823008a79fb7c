// Stand-in for the VoxelBusters billing plug-in. It answers a product request with the products asked for,
// and every purchase as not paid: no store is reached, so nothing can be bought.
using System;
using System.Collections.Generic;
using System.IO;

namespace VoxelBusters.NativePlugins
{
	public class BillingProduct
	{
		public string Name { get; set; }
		public string ProductIdentifier { get; set; }
		public string LocalizedPrice { get; set; }
	}

	public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED }

	public enum eBillingTransactionVerificationState { NOT_CHECKED, SUCCESS, FAILED }

	public class BillingTransaction
	{
		public string ProductIdentifier { get; set; }
		public eBillingTransactionState TransactionState { get; set; }
		public eBillingTransactionVerificationState VerificationState { get; set; }
		public DateTime TransactionDateUTC { get; set; }
		public DateTime TransactionDateLocal { get; set; }
		public string TransactionIdentifier { get; set; }
		public string TransactionReceipt { get; set; }
		public string Error { get; set; }
	}

	public class Billing
	{
		public delegate void RequestForBillingProductsCompletion(BillingProduct[] _products, string _error);
		public delegate void BuyProductCompletion(BillingTransaction _transaction);

		public static event RequestForBillingProductsCompletion DidFinishRequestForBillingProductsEvent;
		public static event BuyProductCompletion DidFinishProductPurchaseEvent;

		public bool IsAvailable() { return true; }
		public bool CanMakePayments() { return false; }
		/// <summary>
		/// Always false here, even for a product bought before.
		/// </summary>
		public bool IsProductPurchased(BillingProduct _product) { return false; }

		public void RequestForBillingProducts(BillingProduct[] _products)
		{
			// The answer comes back inside this call, with the products just as given, where the
			// plug-in answers later from the store.
			if (DidFinishRequestForBillingProductsEvent != null)
				DidFinishRequestForBillingProductsEvent(_products, null);
		}

		/// <summary>
		/// Handlers of the purchase event run before BuyProduct returns.
		/// </summary>
		public void BuyProduct(BillingProduct _product)
		{
			DateTime now = DateTime.Now;
			if (DidFinishProductPurchaseEvent != null)
				DidFinishProductPurchaseEvent(new BillingTransaction
				{
					ProductIdentifier = _product.ProductIdentifier,
					TransactionState = eBillingTransactionState.FAILED,
					VerificationState = eBillingTransactionVerificationState.FAILED,
					TransactionDateUTC = now.ToUniversalTime(),
					TransactionDateLocal = now,
					Error = "No store here: the payment was not made."
				});
		}
	}

	public static class NPBinding
	{
		public static readonly Billing Billing = new Billing();
	}

	public static class NPSettings
	{
		public static readonly BillingSettings Billing = new BillingSettings();
	}

	// The game's products, one a line in BillingProducts.txt beside the program: identifier|name|price.
	// Read once, as Unity loads the plug-in's settings once.
	public class BillingSettings
	{
		public readonly BillingProduct[] Products = Read();

		static BillingProduct[] Read()
		{
			List<BillingProduct> products = new List<BillingProduct>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "BillingProducts.txt")))
			{
				string[] fields = line.Split('|');
				products.Add(new BillingProduct { ProductIdentifier = fields[0], Name = fields[1], LocalizedPrice = fields[2] });
			}
			return products.ToArray();
		}
	}
}

namespace VoxelBusters.Utility
{
	public static class StringExtensions
	{
		public static string GetPrintableString(this string _string)
		{
			return _string ?? "NULL";
		}
	}
}
