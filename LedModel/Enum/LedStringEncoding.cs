/*
 * String encodings with explicit codes: Unicode is 0 and GB2312 is 1.
 */
namespace LedModel.Enum
{
	/// <summary>字符串编码方式
	/// <para>UNICODE编码，GB2312汉字编码</para>
	/// </summary>
	public enum LedStringEncoding
	{
		Unicode = 0,
		GB2312 = 1,
	}
}
