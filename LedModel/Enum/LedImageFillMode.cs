/*
 * Image fill modes held in one byte, from Null 0x00 to Zoom 0x04.
 */
namespace LedModel.Enum
{
	/// <summary>图像填充模式
	/// </summary>
	public enum LedImageFillMode : byte
	{
		Null = 0x00,
		Stretch = 0x01,
		Tile = 0x02,
		Original = 0x03,
		Zoom = 0x04
	}
}
