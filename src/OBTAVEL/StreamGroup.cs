/*
 * Sound groups, each with its own sources, volume and mute.
 */
namespace OBTAVEL
{
	public enum StreamGroup
	{
		MUSIC,
		FX,
		VOICE
	}
}
