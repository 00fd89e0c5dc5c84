/*
 * The settings JSON's shape for JsonUtility: field names must match the keys, and nested types are
 * Serializable so their arrays fill.
 */
using System;
using OBTAVEL.ADS;
using OBTAVEL.IAP;

namespace OBTAVEL
{
	[Serializable]
	public class OBTAVELSettingsData
	{
		[Serializable]
		public class ProviderSettings
		{
			public string param;
			public string value;
		}

		public string analytics_id;
		public bool experimental_logic;
		public ProviderSettings[] ads_provider_settings;
		public AdNetwork[] providers_order;
		public ProductProperties[] products_SKU;
	}
}
