/*
 * Text line continuity modes; HorizontalContinuous is 0 here but 2 in LedTextLineMode.
 */
namespace LedModel.Enum
{
	/// <summary>文字行模式
	/// <para>横向连续，纵向连续，其他</para>
	/// </summary>
	public enum LedLineMode
	{
		HorizontalContinuous,
		VerticalContinuous,
		Others
	}
}
