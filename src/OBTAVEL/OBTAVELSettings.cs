/*
 * Reads the settings JSON from Resources on first access and keeps it for the rest of the run.
 */
using UnityEngine;

namespace OBTAVEL
{
	public static class OBTAVELSettings
	{
		const string settingsFile = "OBTAVELSettings";

		static OBTAVELSettingsData _settings;

		public static bool isUnlockedProgress;

		/// <summary>
		/// Read once from Resources/OBTAVELSettings.json.
		/// </summary>
		public static OBTAVELSettingsData settings
		{
			get
			{
				// A missing resource makes Load return null and the .text read throw.
				if (_settings == null)
					_settings = JsonUtility.FromJson<OBTAVELSettingsData>(Resources.Load<TextAsset>(settingsFile).text);
				return _settings;
			}
		}
	}
}
