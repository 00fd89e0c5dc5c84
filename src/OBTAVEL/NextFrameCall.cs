using System.Collections;
using UnityEngine;
using OBTAVEL.SceneManagement;

namespace OBTAVEL
{
	public static class NextFrameCall
	{
		/// <summary>
		/// Saves PlayerPrefs on the next frame.
		/// </summary>
		public static void SavePrefs()
		{
			ServiceFade.Run(SaveNextFrame());
		}

		static IEnumerator SaveNextFrame()
		{
			yield return null;
			PlayerPrefs.Save();
		}
	}
}
