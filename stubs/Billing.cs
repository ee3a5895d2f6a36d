// Stand-in for the in-app billing plugin (UM_InAppPurchaseManager, AndroidInAppPurchaseManager): no store; it answers unpaid, logs and keeps its state.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppProduct
{
	public string id;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public static class UM_InAppPurchaseManager
{
	public static class Client
	{
		public static event Action<UM_BillingConnectionResult> OnServiceConnected;
		public static event Action<UM_PurchaseResult> OnPurchaseFinished;
		public static bool IsConnected { get; private set; }
		static readonly HashSet<string> paid = new HashSet<string> (), owned = new HashSet<string> ();

		static Client ()
		{
			Engine.OnReset (() =>
			{
				OnServiceConnected = null;
				OnPurchaseFinished = null;
				IsConnected = false;
				paid.Clear ();
				owned.Clear ();
			});
		}

		// Test-only: a purchase of this product succeeds.
		public static void SetPaid (string id)
		{
			paid.Add (id);
		}

		// Test-only: this product counts as already purchased.
		public static void SetOwned (string id)
		{
			owned.Add (id);
		}

		public static void Connect ()
		{
			Debug.Log ("Billing: connecting");
			Engine.Later (() =>
			{
				IsConnected = true;
				Debug.Log ("Billing: connected");
				OnServiceConnected?.Invoke (new UM_BillingConnectionResult { isSuccess = true });
			});
		}

		public static bool IsProductPurchased (string id)
		{
			return owned.Contains (id);
		}

		/// <summary>
		/// The purchase ends inside this call and succeeds only for ids given to SetPaid. A real
		/// store reports the result later, after its purchase screen.
		/// </summary>
		public static void Purchase (string id)
		{
			bool success = paid.Contains (id);
			Debug.Log ("Billing: purchase of " + id + (success ? " paid" : " failed: unpaid"));
			OnPurchaseFinished?.Invoke (new UM_PurchaseResult { isSuccess = success, product = new UM_InAppProduct { id = id } });
		}
	}
}

public static class AndroidInAppPurchaseManager
{
	public class ProductDetails
	{
		public string LocalizedPrice;
	}

	public static class Client
	{
		public static class Inventory
		{
			static readonly Dictionary<string, ProductDetails> products = new Dictionary<string, ProductDetails> ();

			static Inventory ()
			{
				Engine.OnReset (() => products.Clear ());
			}

			public static void AddProduct (string id, string localizedPrice)
			{
				products[id] = new ProductDetails { LocalizedPrice = localizedPrice };
			}

			public static ProductDetails GetProductDetails (string id)
			{
				ProductDetails details;
				return products.TryGetValue (id, out details) ? details : new ProductDetails { LocalizedPrice = string.Empty };
			}
		}
	}
}
