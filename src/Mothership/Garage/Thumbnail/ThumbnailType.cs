/*
 * Contexts a thumbnail is made for: garage, shop, or other.
 */
namespace Mothership.Garage.Thumbnail
{
	public enum ThumbnailType
	{
		Garage,
		Shop,
		Other
	}
}
