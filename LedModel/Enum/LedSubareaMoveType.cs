/*
 * Subarea move targets: None is 0, All is 1, and eight named positions take 2 to 9.
 */
namespace LedModel.Enum
{
	/// <summary>分区移动类型
	/// <para>空，全部，左上，左中，左下，中上，中下，右上，右中，右下</para>
	/// </summary>
	public enum LedSubareaMoveType
	{
		None,
		All,
		LeftTop,
		LeftMiddle,
		LeftBottom,
		MiddleTop,
		MiddleBottom,
		RightTop,
		RightMiddle,
		RightBottom
	}
}
