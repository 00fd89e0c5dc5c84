/*
 * A product name and its store SKU, as read from the settings JSON.
 */
using System;

namespace OBTAVEL.IAP
{
	[Serializable]
	public class ProductProperties
	{
		public string product;
		public string sku;
	}
}
