namespace OBTAVEL.SceneManagement
{
	/// <summary>
	/// A running transition: done once the screen has faded in again.
	/// </summary>
	public class TransitionHandler
	{
		public bool IsDone { get; internal set; }
	}
}
