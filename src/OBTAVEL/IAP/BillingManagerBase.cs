using OBTAVEL.ADS;
using UnityEngine;

namespace OBTAVEL.IAP
{
	/// <summary>
	/// The purchases of the products in the settings, kept in PlayerPrefs by SKU. There is no store
	/// here: nothing is purchased unless the store's callbacks below are called.
	/// </summary>
	public static class BillingManagerBase
	{
		const string purchasedKey = "IAP_Purchased_";

		public static ProductProperties GetPropertyByName(string product)
		{
			foreach (ProductProperties properties in OBTAVELSettings.settings.products_SKU)
			{
				if (properties.product == product)
					return properties;
			}
			return null;
		}

		public static bool IsProductPurchased(string product)
		{
			ProductProperties properties = GetPropertyByName(product);
			return properties != null && PlayerPrefs.GetInt(purchasedKey + properties.sku, 0) == 1;
		}

		/// <summary>
		/// The store's callback for a purchase: it is recorded, and ads are off.
		/// </summary>
		static void PurchaseSucceded(string sku)
		{
			PlayerPrefs.SetInt(purchasedKey + sku, 1);
			ManagerGoogle.SetAdsEnabled(false);
		}

		/// <summary>
		/// The store's callback for a cancelled (refunded) purchase: it is cleared, and ads are on.
		/// </summary>
		static void PurchaseCancelled(string sku)
		{
			PlayerPrefs.SetInt(purchasedKey + sku, 0);
			ManagerGoogle.SetAdsEnabled(true);
		}
	}
}
