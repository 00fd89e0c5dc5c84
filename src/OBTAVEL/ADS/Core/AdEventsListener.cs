using System;
using System.Collections.Generic;

namespace OBTAVEL.ADS.Core
{
	/// <summary>
	/// Whether each network has an ad of each format ready, and an event on every change.
	/// </summary>
	public static class AdEventsListener
	{
		static readonly Dictionary<AdType, Dictionary<AdNetwork, bool>> ready = new Dictionary<AdType, Dictionary<AdNetwork, bool>>();

		public static event Action<AdNetwork, AdType, bool> OnAdEvent;

		public static void SetAdReady(AdNetwork network, AdType type, bool isReady)
		{
			GetAdReady(type)[network] = isReady;
			if (OnAdEvent != null) OnAdEvent(network, type, isReady);
		}

		public static Dictionary<AdNetwork, bool> GetAdReady(AdType type)
		{
			Dictionary<AdNetwork, bool> networks;
			if (!ready.TryGetValue(type, out networks))
				ready[type] = networks = new Dictionary<AdNetwork, bool>();
			return networks;
		}

		internal static void Clear()
		{
			ready.Clear();
		}
	}
}
