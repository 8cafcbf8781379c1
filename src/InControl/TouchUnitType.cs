/*
 * Units for touch measurements, either a percentage or a pixel count.
 */
namespace InControl
{
	public enum TouchUnitType
	{
		Percent,
		Pixels
	}
}
