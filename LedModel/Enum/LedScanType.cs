/*
 * Scan type values equal their scan counts, 4, 8 and 16; none is zero.
 */
namespace LedModel.Enum
{
	/// <summary>扫描类型
	/// </summary>
	public enum LedScanType
	{
		Scan4 = 0x04,
		Scan8 = 0x08,
		Scan16 = 0x10
	}
}
