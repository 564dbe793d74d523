/*
 * Function flags where All equals UserPassword, both 0x01, the only bit defined.
 */
namespace LedModel.Enum
{
	/// <summary>新功能类型
	/// <para>用户密码，全部</para>
	/// </summary>
	[System.Flags]
	public enum LedNewFunctionType
	{
		UserPassword = 0x01,
		All = 0x01
	}
}
