// Stand-in for the store (billing) behind the game's MyIAP: plain, knows the products and their prices; every purchase answers unpaid.
// Only a test's own call to Store.ApproveNextPurchase may make a purchase succeed; the game never calls it.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Billing
{
	public static class Store
	{
		static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();
		static readonly List<string> approved = new List<string>();

		public static bool Initialized { get; private set; }
		public static IReadOnlyList<string> PendingPurchases => Array.Empty<string>();

		static Store()
		{
			EngineLoop.Resetting += () =>
			{
				Initialized = false;
				prices.Clear();
				approved.Clear();
			};
		}

		public static void Initialize(IDictionary<string, decimal> productPrices)
		{
			foreach (var product in productPrices)
				prices[product.Key] = product.Value;
			Initialized = true;
		}

		public static bool HasProduct(string productId)
		{
			return Initialized && productId != null && prices.ContainsKey(productId);
		}

		public static string GetLocalizedPrice(string productId)
		{
			return HasProduct(productId) ? "$" + prices[productId].ToString("0.00", CultureInfo.InvariantCulture) : "";
		}

		public static void Purchase(string productId, Action<bool> done)
		{
			bool paid = HasProduct(productId) && approved.Remove(productId);
			done?.Invoke(paid);
		}

		public static void ApproveNextPurchase(string productId)
		{
			approved.Add(productId);
		}
	}
}
