using UnityEngine;

namespace OBTAVEL.ADS
{
	public static class AdsManager
	{
		static string lastInterAdapter = string.Empty;
		static AdNetwork lastInterNetwork;

		public static void LogMessage(string message, bool error)
		{
			if (error)
				Debug.LogError(message);
			else
				Debug.Log(message);
		}

		public static void SetLastInter(AdNetwork network, string adapter)
		{
			lastInterNetwork = network;
			lastInterAdapter = adapter;
		}

		/// <summary>
		/// Class name of the adapter that served the last interstitial; empty before one.
		/// </summary>
		public static string GetLastInterAdapter()
		{
			return lastInterAdapter;
		}

		public static AdNetwork GetLastInterNetwork()
		{
			return lastInterNetwork;
		}
	}
}
