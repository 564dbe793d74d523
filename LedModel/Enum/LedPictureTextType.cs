/*
 * Picture-text kinds valued 0 to 7, matching LedElementPictureTextType member for member.
 */
namespace LedModel.Enum
{
	/// <summary>图文类型
	/// <para>空，单行文字，多行文字，动画，表格，图片，GIF图片</para>
	/// </summary>
	public enum LedPictureTextType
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
