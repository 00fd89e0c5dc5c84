/*
 * Lets a scene transition decide banner state. OverrideSettings stores a pending visibility,
 * position and size, and OnSceneLoaded, reached through ITransitionReceiver, applies them once and
 * resets. Two subclasses route Show, Hide and Refresh to ManagerGoogle's small banner and native
 * banner calls.
 */
using OBTAVEL.SceneManagement;

namespace OBTAVEL.ADS
{
	/// <summary>
	/// A banner's state for the next scene: set with OverrideSettings, applied when that scene has
	/// loaded, then forgotten. Null or NONE leaves that part as it is.
	/// </summary>
	public abstract class BannerAdLifecycle : ITransitionReceiver
	{
		bool? visible;
		AdPosition position = AdPosition.NONE;
		AdSize size;

		public void OverrideSettings(bool? visible, AdPosition pos, AdSize size)
		{
			this.visible = visible;
			this.position = pos;
			this.size = size;
		}

		public void OnSceneLoaded(string scene)
		{
			// Visibility wins: only when it is null does a set position or size refresh; e.g.
			// (null, Снизу, null) moves the banner without showing it.
			if (visible == true) Show(position);
			else if (visible == false) Hide();
			else if (position != AdPosition.NONE || size != null) Refresh(position, size);

			// Reset so a scene with no override leaves the banner alone.
			visible = null;
			position = AdPosition.NONE;
			size = null;
		}

		protected abstract void Show(AdPosition pos);
		protected abstract void Hide();
		protected abstract void Refresh(AdPosition pos, AdSize size);
	}

	public class SmallBannerAdLifecycle : BannerAdLifecycle
	{
		protected override void Show(AdPosition pos) { ManagerGoogle.ShowSmallBanner(false, pos); }
		protected override void Hide() { ManagerGoogle.HideSmallBanner(); }
		protected override void Refresh(AdPosition pos, AdSize size) { ManagerGoogle.RefreshSmallBanner(pos, size); }
	}

	public class NativeBannerAdLifecycle : BannerAdLifecycle
	{
		protected override void Show(AdPosition pos)
		{
			ManagerGoogle.ShowNativeBanner(false);
			// Shown at NONE first, then moved to pos.
			ManagerGoogle.RefreshNativeBanner(pos, null);
		}

		protected override void Hide() { ManagerGoogle.HideNativeBanner(); }
		protected override void Refresh(AdPosition pos, AdSize size) { ManagerGoogle.RefreshNativeBanner(pos, size); }
	}
}
