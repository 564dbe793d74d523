/*
 * Size change directions, with None as the zero default.
 */
namespace LedModel.Enum
{
	/// <summary>尺寸改变模式
	/// </summary>
	public enum LedSizeChangedMode
	{
		None,
		Smaller,
		Larger
	}
}
