using System;

namespace OBTAVEL
{
	/// <summary>
	/// The scenes of the build; each name is the scene's name.
	/// </summary>
	public enum Scenes
	{
		None,
		MainMenu,
		Treatment
	}

	public static class EnumExtensions
	{
		/// <summary>
		/// The member of that name, or the fallback for a name that is none.
		/// </summary>
		public static T ToEnum<T>(this string value, T fallback) where T : struct
		{
			T result;
			return Enum.TryParse(value, out result) && Enum.IsDefined(typeof(T), result) ? result : fallback;
		}
	}
}
