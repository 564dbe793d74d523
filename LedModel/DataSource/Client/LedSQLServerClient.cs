/*
 * Runs SQL text against SQL Server through one SqlConnection held by the client. ExecuteSql and
 * ExecuteDataReader open that connection per call and close it through Dispose on every path, so
 * the instance stays reusable. ExecuteDataTable relies on the adapter to open and close the
 * connection. Failures are reported through return values: null, -1 or "error".
 */
using System.Data;
using System.Data.SqlClient;

namespace LedModel.DataSource.Client
{
    /// <summary>  
    /// LEDSQLServer连接 LEDSQLServer数据库类  
    /// </summary>
    public class LedSQLServerClient : LedIClient
    {
        /// <summary>
        /// Created in the constructor and reused by every call. Dispose closes it but keeps it.
        /// </summary>
        private SqlConnection sqlcon;

        /// <summary>  
        /// LEDSQLServer连接 有参构造方法 加载LEDSQLServer连接  
        /// </summary>  
        /// <param name="connectionString">string connectionString连接字符串</param> 
        public LedSQLServerClient(string connectionString)
        {
            // Errors in building the connection are swallowed here. They reappear as the error
            // value of the first call that uses it.
            try
            {
                sqlcon = new SqlConnection();
                sqlcon.ConnectionString = connectionString;
            }
            catch
            {
            }
        }

        /// <summary>  
        /// LEDSQLServer连接 清理资源  
        /// </summary> 
        public void Dispose()
        {
            try
            {
                // Closes only when the connection is open, so calling Dispose again is harmless.
                // Close errors are ignored.
                if (sqlcon != null && sqlcon.State == System.Data.ConnectionState.Open)
                {
                    sqlcon.Close();
                }
            }
            catch { }
        }

        /// <summary>  
        /// LEDSQLServer连接 执行DATATABLE  
        /// </summary>
        /// <param name="strSql">string strSql sql语句</param>
        /// <returns>返回DataTable，出错时返回null</returns>
        public System.Data.DataTable ExecuteDataTable(string strSql)
        {
            // The adapter opens a closed connection itself and closes it after Fill. On error the
            // caller gets null.
            DataTable dt = new DataTable();

            try
            {
                SqlDataAdapter adapter = new SqlDataAdapter(strSql, sqlcon);
                adapter.Fill(dt);
            }
            catch
            {
                dt = null;
            }

            return dt;
        }

        /// <summary>  
        /// LEDSQLServer连接 执行SQL并返回影响行数  
        /// </summary>
        /// <param name="strSql">string strSql sql语句</param>
        /// <returns>返回影响行数，出错时返回-1</returns>
        public int ExecuteSql(string strSql)
        {
            int intRows = 0;

            try
            {
                SqlCommand command = new SqlCommand(strSql, sqlcon);

                // Open needs a closed connection. Dispose below, on both paths, restores that
                // state for the next call.
                sqlcon.Open();

                intRows = command.ExecuteNonQuery();
                
                Dispose();
            }
            catch
            {
                // Returns -1 for any failure.
                intRows = -1;
                Dispose();
            }

            return intRows;
        }
        /// <summary>  
        /// LEDSQLServer连接 执行DATAREADER  
        /// </summary>
        /// <param name="strSql">string strSql sql语句</param>
        /// <returns>返回第一行第一列的值</returns>
        public string ExecuteDataReader(string strSql)
        {
            string strRes = string.Empty;

            try
            {
                SqlCommand command = new SqlCommand(strSql, sqlcon);

                sqlcon.Open();
                SqlDataReader dr = command.ExecuteReader();
                // Reads only the first column of the first row. With no rows, or a database NULL,
                // the result is an empty string.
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
                // Any failure returns the literal "error".
                strRes = "error";
                Dispose();
            }

            return strRes;
        }
    }
}
