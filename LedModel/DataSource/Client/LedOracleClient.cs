/*
 * Runs SQL text against an Oracle database through the generic OLE DB provider, so the connection
 * string must name a provider. One connection object serves every call. ExecuteSql and
 * ExecuteDataReader open it and then close it through Dispose whether the call succeeds or fails,
 * while ExecuteDataTable lets the adapter handle the connection. Errors come back as null, -1 or
 * "error" rather than as exceptions.
 */
using System.Data;
using System.Data.OleDb;

namespace LedModel.DataSource.Client
{
    /// <summary>  
    /// LEDOracle连接 LEDOracle数据库类  
    /// </summary>
    public class LedOracleClient : LedIClient
    {
        /// <summary>
        /// Built once by the constructor and shared by all calls. Dispose only closes it.
        /// </summary>
        private OleDbConnection oraclecon;

        /// <summary>  
        /// LEDOracle连接 有参构造方法 加载LEDOracle连接  
        /// </summary>  
        /// <param name="connectionString">string connectionString连接字符串</param> 
        public LedOracleClient(string connectionString)
        {
            // Swallows exceptions from building or configuring the connection. Such a problem
            // appears later as the first call's error value.
            try
            {
                oraclecon = new System.Data.OleDb.OleDbConnection();
                oraclecon.ConnectionString = connectionString;
            }
            catch
            {
            }
        }

        /// <summary>  
        /// LEDOracle连接 清理资源  
        /// </summary> 
        public void Dispose()
        {
            try
            {
                // The state check skips an already closed connection. Errors raised by Close are
                // ignored.
                if (oraclecon != null && oraclecon.State == System.Data.ConnectionState.Open)
                {
                    oraclecon.Close();
                }
            }
            catch { }
        }

        /// <summary>  
        /// LEDOracle连接 执行DATATABLE  
        /// </summary>
        /// <param name="strSql">string strSql sql语句</param>
        /// <returns>返回DataTable，出错时返回null</returns>
        public System.Data.DataTable ExecuteDataTable(string strSql)
        {
            // Fill opens a closed connection and closes it again when done. Any failure replaces
            // the table with null.
            DataTable dt = new DataTable();

            try
            {
                OleDbDataAdapter adapter = new OleDbDataAdapter(strSql, oraclecon);
                adapter.Fill(dt);
            }
            catch
            {
                dt = null;
            }

            return dt;
        }

        /// <summary>  
        /// LEDOracle连接 执行SQL并返回影响行数  
        /// </summary>
        /// <param name="strSql">string strSql sql语句</param>
        /// <returns>返回影响行数，出错时返回-1</returns>
        public int ExecuteSql(string strSql)
        {
            int intRows = 0;

            try
            {
                OleDbCommand command = new OleDbCommand(strSql, oraclecon);

                // Open fails on a connection that is already open. Both paths below call Dispose,
                // so the next call starts from a closed connection.
                oraclecon.Open();

                intRows = command.ExecuteNonQuery();

                Dispose();
            }
            catch
            {
                // Reports -1 for every kind of failure.
                intRows = -1;
                Dispose();
            }

            return intRows;
        }
        /// <summary>  
        /// LEDOracle连接 执行DATAREADER  
        /// </summary>
        /// <param name="strSql">string strSql sql语句</param>
        /// <returns>返回第一行第一列的值</returns>
        public string ExecuteDataReader(string strSql)
        {
            string strRes = string.Empty;

            try
            {
                OleDbCommand command = new OleDbCommand(strSql, oraclecon);

                oraclecon.Open();
                OleDbDataReader dr = command.ExecuteReader();
                // Takes only the first column of the first row. No rows, or a database NULL,
                // leaves an empty string.
                if (dr != null && dr.HasRows == true)
                {
                    if (dr.Read())
                    {
                        strRes = dr.GetValue(0).ToString();
                    }
                }
                Dispose();
            }
            catch
            {
                // Returns the text "error" instead of raising the exception.
                strRes = "error";
                Dispose();
            }

            return strRes;
        }
    }
}
