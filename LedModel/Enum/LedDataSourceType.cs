/*
 * Database kinds for a data source, with Null as the zero default.
 */
namespace LedModel.Enum
{
	/// <summary>数据源类型
	/// <para>空，MySQL，SQLServer，Oracle</para>
	/// </summary>
	public enum LedDataSourceType
	{
		Null,
		MySQL,
		SQLServer,
		Oracle
	}
}
