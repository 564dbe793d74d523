/*
 * Element picture-text kinds valued 0 to 7, in the same order as LedPictureTextType.
 */
namespace LedModel.Enum
{
	/// <summary>节目元素图文类型,空，单行文字，多行文字，动画，表格，图片，GIF图片
	/// </summary>
	public enum LedElementPictureTextType
	{
		Null,
		Text,
		MultilineText,
		Animation,
		Table,
		Picture,
		GIF,
		PublicText
	}
}
