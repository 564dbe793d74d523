/*
 * Maps a data source type to what is needed to reach that database: a default port string, a
 * connection string template, and a client built from a finished connection string. Each
 * template's placeholders {0} to {4} take server, port, database, user and password, in that
 * order. A type that no switch case matches yields an empty string or null.
 */
namespace LedModel.Factory
{
    public class LedDataSourceFactory
    {

        public static string CreatePort(LedModel.Enum.LedDataSourceType dataSourceType)
        {
            string result = string.Empty;

            switch (dataSourceType)
            {
                // Each engine's well-known default port, returned as text to fill placeholder {1}.
                case LedModel.Enum.LedDataSourceType.MySQL: result = "3306"; break;
                case LedModel.Enum.LedDataSourceType.SQLServer: result = "1433"; break;
                case LedModel.Enum.LedDataSourceType.Oracle: result = "1521"; break;
            }

            return result;
        }

        public static string CreateConnectionString(LedModel.Enum.LedDataSourceType dataSourceType)
        {
            string result = string.Empty;

            switch (dataSourceType)
            {
                case LedModel.Enum.LedDataSourceType.MySQL: result = "Server={0};Port={1};Database={2};Uid={3};Pwd={4};CharSet=utf8;Allow User Variables=True;"; break;
                // SQL Server takes the port inside Data Source as "host,port" rather than as a
                // separate Port key.
                case LedModel.Enum.LedDataSourceType.SQLServer: result = "Data Source={0},{1};Initial Catalog={2};User Id={3};Password={4};"; break;
                // Oracle goes through the OLE DB provider with an inline connect descriptor, so
                // {2} is read as the SID.
                case LedModel.Enum.LedDataSourceType.Oracle: result = "Provider=OraOLEDB.Oracle;Data Source=(DESCRIPTION = (ADDRESS_LIST= (ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = {1}))) (CONNECT_DATA = (SID = {2})(SERVER = DEDICATED)));User ID={3};Password={4};DistribTX=0;"; break;
            }

            return result;
        }

        public static LedModel.DataSource.Client.LedIClient CreateClient(LedModel.Enum.LedDataSourceType dataSourceType, string connectionString)
        {
            // This stays null when no case matches, so callers must check before use.
            LedModel.DataSource.Client.LedIClient result = null;

            switch (dataSourceType)
            {
                case LedModel.Enum.LedDataSourceType.MySQL: result = new LedModel.DataSource.Client.LedMySQLClient(connectionString); break;
                case LedModel.Enum.LedDataSourceType.SQLServer: result = new LedModel.DataSource.Client.LedSQLServerClient(connectionString); break;
                case LedModel.Enum.LedDataSourceType.Oracle: result = new LedModel.DataSource.Client.LedOracleClient(connectionString); break;
            }

            return result;
        }

    }
}
