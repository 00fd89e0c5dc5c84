/*
 * The kinds of transition a caller names when switching scenes.
 */
namespace OBTAVEL.SceneManagement
{
	public enum TransitionMethod
	{
		Fade,
		A
	}
}
