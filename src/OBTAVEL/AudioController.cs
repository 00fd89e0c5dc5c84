using OBTAVEL.Audio;

namespace OBTAVEL
{
	/// <summary>
	/// The controller under the framework's short name; every member is AudioControllerBase's.
	/// </summary>
	public class AudioController : AudioControllerBase
	{
	}
}
