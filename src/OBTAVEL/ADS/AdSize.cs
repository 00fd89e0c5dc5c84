/*
 * An immutable banner width and height, with the two sizes the ads code builds banners with.
 */
namespace OBTAVEL.ADS
{
	public class AdSize
	{
		public static readonly AdSize Standard_banner_320x50 = new AdSize(320, 50);
		public static readonly AdSize Native_banner_minimal_320x80 = new AdSize(320, 80);

		public readonly int width;
		public readonly int height;

		public AdSize(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
