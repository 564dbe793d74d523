/*
 * Runs SQL text against MySQL through one connection object kept for the life of the client.
 * ExecuteSql and ExecuteDataReader open the connection themselves and close it again through
 * Dispose on both success and failure, so the same instance can run more statements.
 * ExecuteDataTable leaves opening and closing to the data adapter. No failure escapes as an
 * exception: it shows up as a null table, -1 rows or the string "error".
 */
using System.Data;

namespace LedModel.DataSource.Client
{
    /// <summary>  
    /// LEDMySQL连接 LEDMySQL数据库类  
    /// </summary>
    public class LedMySQLClient : LedIClient
    {
        /// <summary>
        /// Created once in the constructor and used by every call. Dispose closes it but never
        /// replaces it.
        /// </summary>
        private MySql.Data.MySqlClient.MySqlConnection mysqlcon;

        /// <summary>  
        /// LEDMySQL连接 有参构造方法 加载LEDMySQL连接  
        /// </summary>  
        /// <param name="connectionString">string connectionString连接字符串</param> 
        public LedMySQLClient(string connectionString)
        {
            // Any exception while creating or configuring the connection is swallowed. A bad
            // connection string therefore surfaces only later, as the error value of the first
            // call.
            try
            {
                mysqlcon = new MySql.Data.MySqlClient.MySqlConnection();
                mysqlcon.ConnectionString = connectionString;
            }
            catch
            {
            }
        }
        /// <summary>  
        /// LEDMySQL连接 清理资源  
        /// </summary> 
        public void Dispose()
        {
            try
            {
                // Closes only an open connection, which leaves the object ready for the next Open.
                // Errors while closing are ignored.
                if (this.mysqlcon != null && mysqlcon.State == System.Data.ConnectionState.Open)
                {
                    mysqlcon.Close();
                }
            }
            catch { }
        }
        /// <summary>  
        /// LEDMySQL连接 执行DATATABLE  
        /// </summary>
        /// <param name="strSql">string strSql sql语句</param>
        /// <returns>返回DataTable，出错时返回null</returns>
        public System.Data.DataTable ExecuteDataTable(string strSql)
        {
            // The adapter opens a closed connection itself and closes it after filling, so no Open
            // or Dispose call is needed here. Any error turns the result into null.
            DataTable dt = new DataTable();

            try
            {
                MySql.Data.MySqlClient.MySqlDataAdapter adapter = new MySql.Data.MySqlClient.MySqlDataAdapter(strSql, this.mysqlcon);
                adapter.Fill(dt);
            }
            catch
            {
                dt = null;
            }

            return dt;
        }
        /// <summary>  
        /// LEDMySQL连接 执行SQL并返回影响行数  
        /// </summary>
        /// <param name="strSql">string strSql sql语句</param>
        /// <returns>返回影响行数，出错时返回-1</returns>
        public int ExecuteSql(string strSql)
        {
            int intRows = 0;

            try
            {
                MySql.Data.MySqlClient.MySqlCommand command = new MySql.Data.MySqlClient.MySqlCommand(strSql, this.mysqlcon);

                // Open expects a closed connection. Both paths below close it again, so
                // consecutive calls can each open it.
                mysqlcon.Open();

                intRows = command.ExecuteNonQuery();

                Dispose();
            }
            catch
            {
                // Marks any failure with -1, whether from Open or from the statement, and the
                // connection is closed afterwards.
                intRows = -1;
                Dispose();
            }

            return intRows;
        }
        /// <summary>  
        /// LEDMySQL连接 执行DATAREADER  
        /// </summary>
        /// <param name="strSql">string strSql sql语句</param>
        /// <returns>返回第一行第一列的值</returns>
        public string ExecuteDataReader(string strSql)
        {
            string strRes = string.Empty;

            try
            {
                MySql.Data.MySqlClient.MySqlCommand command = new MySql.Data.MySqlClient.MySqlCommand(strSql, this.mysqlcon);

                this.mysqlcon.Open();
                MySql.Data.MySqlClient.MySqlDataReader dr = command.ExecuteReader();
                // Reads only the first column of the first row. With no rows the result stays an
                // empty string, and a database NULL also converts to an empty string.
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
                // Returns the literal text "error" on any failure instead of throwing.
                strRes = "error";
                Dispose();
            }

            return strRes;
        }
    }
}
