/*
 * Loads ad provider parameters from OBTAVELSettings into a static dictionary when Init runs, then
 * answers lookups by parameter name. The placeholder values "DEMO", "HOME" and "DEMO_VIDEO" are
 * swapped for built-in constants chosen by the ad type found in the parameter name. Init must run
 * first; otherwise every lookup misses and is only logged. Extension helpers parse strings into
 * existing numeric and boolean fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.ADS
{
	public static class AdsSettings
	{
		/// <summary>
		/// Filled by LoadInitialParams and never cleared, so calling Init again overwrites or adds
		/// entries but keeps old ones.
		/// </summary>
		static Dictionary<string, string> InitialParams = new Dictionary<string, string>();
		const string DEMO_HOME_BANNER = "YOUR_HOME_BANNER_AD_UNIT_ID";
		const string DEMO_HOME_INTERSTITIAL = "YOUR_HOME_INTERSTITIAL_AD_UNIT_ID";

		const string DEMO_ADMOB_BANNER = "ca-app-pub-3940256099942544/6300978111";
		const string DEMO_ADMOB_INTERSTITIAL = "ca-app-pub-3940256099942544/1033173712";
		const string DEMO_ADMOB_REWARDED = "ca-app-pub-3940256099942544/5224354917";
		const string DEMO_ADMOB_NATIVE = "ca-app-pub-3940256099942544/2247696110";
		const string DEMO_ADMOB_INTERSTITIAL_VIDEO = "ca-app-pub-3940256099942544/8691691433";
		const string DEMO_ADMOB_NATIVE_VIDEO = "ca-app-pub-3940256099942544/1044960115";

		/// <summary>
		/// Any other value, including an empty one, is returned unchanged. A substitution can yield
		/// null: "DEMO_VIDEO" for a banner parameter does, and GetSettings then drops it.
		/// </summary>
		static string CheckForCanstants(string param, string val)
		{
			if (string.IsNullOrEmpty(val) == false)
			{
				switch (val)
				{
					case "DEMO":
						val = GetDemoSettings(param);
						break;
					case "HOME":
						val = GetDemoHomeSettings(param);
						break;
					case "DEMO_VIDEO":
						val = GetDemoVideoSettings(param);
						break;
				}
			}
			return val;
		}

		/// <summary>
		/// Case-sensitive substring tests run in a fixed order, so a name containing both
		/// "INTERSTITIAL" and "BANNER" counts as INTERSTITIAL.
		/// </summary>
		static AdType GetType(string param_name)
		{
			if (string.IsNullOrEmpty(param_name))
				return AdType.MEDIATION;

			if (param_name.IndexOf("INTERSTITIAL") > -1)
				return AdType.INTERSTITIAL;

			if (param_name.IndexOf("BANNER") > -1)
				return AdType.BANNER;

			if (param_name.IndexOf("REWARDED") > -1)
				return AdType.REWARDED;

			if (param_name.IndexOf("NATIVE") > -1)
				return AdType.NATIVE;

			return AdType.MEDIATION;
		}

		/// <summary>
		/// Mediation parameters get null here.
		/// </summary>
		static string GetDemoSettings(string param_name)
		{
			switch (GetType(param_name))
			{
				case AdType.INTERSTITIAL:
					return DEMO_ADMOB_INTERSTITIAL;
				case AdType.BANNER:
					return DEMO_ADMOB_BANNER;
				case AdType.REWARDED:
					return DEMO_ADMOB_REWARDED;
				case AdType.NATIVE:
					return DEMO_ADMOB_NATIVE;
			}
			return null;
		}

		/// <summary>
		/// There is no banner case, so banner parameters get null.
		/// </summary>
		static string GetDemoVideoSettings(string param_name)
		{
			switch (GetType(param_name))
			{
				case AdType.INTERSTITIAL:
					return DEMO_ADMOB_INTERSTITIAL_VIDEO;
				case AdType.REWARDED:
					return DEMO_ADMOB_REWARDED;
				case AdType.NATIVE:
					return DEMO_ADMOB_NATIVE_VIDEO;
			}
			return null;
		}

		/// <summary>
		/// Only interstitial and banner parameters have a substitute.
		/// </summary>
		static string GetDemoHomeSettings(string param_name)
		{
			switch (GetType(param_name))
			{
				case AdType.INTERSTITIAL:
					return DEMO_HOME_INTERSTITIAL;
				case AdType.BANNER:
					return DEMO_HOME_BANNER;
			}
			return null;
		}

		public static void Init()
		{
			LogMessage("AdsSettings initializing");

			LoadInitialParams();
		}

		static void LoadInitialParams()
		{
			OBTAVELSettingsData.ProviderSettings[] ads_provider_settings = OBTAVELSettings.settings.ads_provider_settings;

			if (ads_provider_settings != null)
			{
				for (int i = 0; i < ads_provider_settings.Length; i++)
				{
					// Entries with empty values are skipped, and a repeated param name keeps the
					// last value.
					if (string.IsNullOrEmpty(ads_provider_settings[i].value) == false)
						InitialParams[ads_provider_settings[i].param] = ads_provider_settings[i].value;
				}
			}
		}

		static void LogMessage(string message, bool error = false)
		{
			AdsManager.LogMessage("AdsSettings: " + message, error);
		}

		public static AdNetwork[] GetProvidersList()
		{
			return OBTAVELSettings.settings.providers_order;
		}

		/// <summary>
		/// The result holds only parameters that are found and resolve to a non-empty value. A name
		/// repeated in _params makes Add throw.
		/// </summary>
		public static Dictionary<string, string> GetSettings(string[] _params)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();

			for (int i = 0; i < _params.Length; i++)
			{
				string param = _params[i];
				string value = null;

				if (InitialParams.TryGetValue(param, out value))
				{
					value = CheckForCanstants(param, value);
					if (string.IsNullOrEmpty(value) == false)
						result.Add(_params[i], value);
				}
				else
				{
					LogMessage("no settings found for param " + param);
				}
			}
			return result;
		}


		static string GetLocalParam(string key)
		{
			// A missing key returns an empty string.
			return PlayerPrefs.GetString(key, string.Empty);
		}

		static void SetLocalParam(string key, string value)
		{
			LogMessage("Setting param " + key + " = " + value);
			PlayerPrefs.SetString(key, value);
			NextFrameCall.SavePrefs();
		}

		/// <summary>
		/// If the string fails to parse, the target keeps its value.
		/// </summary>
		public static void ReadFromString(this ref float target, string val)
		{
			float f;
			if (float.TryParse(val, out f))
			{
				target = f;
			}
		}

		/// <summary>
		/// bool.TryParse accepts "true" or "false" in any letter case; "1" fails and leaves the
		/// target as it is.
		/// </summary>
		public static void ReadFromString(this ref bool target, string val)
		{
			bool f;
			if (!string.IsNullOrEmpty(val) && bool.TryParse(val, out f))
			{
				target = f;
			}
		}

		/// <summary>
		/// For example, "12" sets 12, while "1.5" or a value out of int range leaves the target
		/// unchanged.
		/// </summary>
		public static void ReadFromString(this ref int target, string val)
		{
			int i;
			if (!string.IsNullOrEmpty(val) && int.TryParse(val, out i))
			{
				target = i;
			}
		}
	}
}
