using UnityEngine;

namespace OBTAVEL
{
	public static class ConstSettings
	{
		/// <summary>
		/// The last part of the application id.
		/// </summary>
		public static string GetApplicationAlias()
		{
			string id = Application.identifier;
			return id.Substring(id.LastIndexOf('.') + 1);
		}

		public static string GetApplicationMarketURL()
		{
			return "market://details?id=" + Application.identifier;
		}
	}
}
