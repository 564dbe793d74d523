/*
 * Contract for a client that runs SQL, returning a DataTable, an int or a string.
 */
#region 命名空间导入

using System.Data;

#endregion 命名空间导入

namespace LedModel.DataSource.Client
{
    public interface LedIClient
    {
        void Dispose();

        DataTable ExecuteDataTable(string strSql);

        int ExecuteSql(string strSql);

        string ExecuteDataReader(string strSql);
    }
}
