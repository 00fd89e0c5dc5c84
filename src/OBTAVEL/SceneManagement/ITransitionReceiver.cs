namespace OBTAVEL.SceneManagement
{
	/// <summary>
	/// Registered with ServiceFade; told when a transition has loaded its scene, while the screen is
	/// still dark.
	/// </summary>
	public interface ITransitionReceiver
	{
		void OnSceneLoaded(string scene);
	}
}
