// Stand-in for the Soomla store plug-in (billing). It answers unpaid: BuyItem changes no balance
// and raises no purchase. Only GiveItem, which a test calls itself, changes a balance.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
		VirtualGood[] GetNonConsumableItems();
	}

	public class PurchasableVirtualItem {
		public string ItemId;
	}

	public class VirtualGood : PurchasableVirtualItem {
	}

	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType) {
			ItemId = itemId;
		}
	}

	public class PurchaseWithMarket {
		public PurchaseWithMarket(string productId, double price) {
		}
	}

	public class VirtualCurrency {
	}

	public class VirtualCurrencyPack {
	}

	public class VirtualCategory {
	}

	public static class SoomlaStore {
		public static void Initialize(IStoreAssets assets) {
			Debug.Log("[store] initialized, " + assets.GetGoods().Length + " goods");
		}

		public static void StartIabServiceInBg() {
		}

		public static void StopIabServiceInBg() {
		}
	}

	public static class StoreEvents {
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
	}

	public static class StoreInventory {
		internal static Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId) {
			int v;
			return balances.TryGetValue(itemId, out v) ? v : 0;
		}

		/// <summary>No payment can be made here: the purchase is not completed.</summary>
		public static void BuyItem(string itemId) {
			Debug.Log("[store] purchase of " + itemId + " not completed: billing unavailable");
		}

		public static void GiveItem(string itemId, int amount) {
			balances[itemId] = GetItemBalance(itemId) + amount;
		}
	}
}
