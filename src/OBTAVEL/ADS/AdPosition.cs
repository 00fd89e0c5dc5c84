/*
 * Banner placements; NONE leaves a banner where it is and means no override.
 */
namespace OBTAVEL.ADS
{
	public enum AdPosition
	{
		NONE,
		Инструменты,
		Справа,
		Снизу,
		Слева
	}
}
