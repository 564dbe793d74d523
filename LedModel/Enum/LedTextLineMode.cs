/*
 * Text line modes 0 to 3; HorizontalContinuous is 2 here but 0 in LedLineMode.
 */
namespace LedModel.Enum
{
	/// <summary>文字行模式
	/// <para>单行，多行，横向连续，纵向连续</para>
	/// </summary>
	public enum LedTextLineMode
	{
		Singleline,
		Multiline,
		HorizontalContinuous,
		VerticalContinuous
	}
}
