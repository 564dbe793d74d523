/*
 * Describes one database connection and serialises it to and from a small XML fragment. The
 * server, port, database, username and password feed GetConnectionString, and GetDataTable uses
 * that string to run a query. LedDataSourceFactory supplies the per-type default port, the
 * connection-string template and the client that executes the query. ToXml writes either every
 * field or, in content mode, only ID and Name, and ParseXml reads either shape back.
 */
using System.Text;
using System.Xml;
using System.Data;

using LedModel.Enum;
using LedModel.Factory;
using LedModel.Foundation;
using LedModel.DataSource.Client;

namespace LedModel.DataSource
{
    public class LedDataSource
    {
        #region 构造
        /// <summary>
        /// The constructor writes the type field directly, so the factory's default port is not
        /// applied and Port starts empty. ID starts as whatever LedCommon.GetDateTimeNow returns.
        /// </summary>
        public LedDataSource()
        {
            this.ID = LedCommon.GetDateTimeNow();
            this.Name = string.Empty;
            this.dataSourceType = LedDataSourceType.Null;
            this.Server = string.Empty;
            this.Port = string.Empty;
            this.Database = string.Empty;
            this.Username = string.Empty;
            this.Password = string.Empty;
        }
        #endregion
        #region 属性
        private LedDataSourceType dataSourceType;
        public string ID { get; set; }
        public string Name { get; set; }
        public LedDataSourceType DataSourceType
        {
            get 
            {
                return this.dataSourceType; 
            }
            // Every assignment overwrites Port with the factory's port for the new type. When a
            // caller changes both, it must set DataSourceType first and Port after, or the chosen
            // port is lost.
            set 
            {
                this.dataSourceType = value;
                this.Port = LedDataSourceFactory.CreatePort(value);
            }
        }
        public string Server { get; set; }
        public string Port { get; set; }
        public string Database { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        #endregion
        #region 方法
        /// <summary>
        /// Returns an empty string unless all five connection fields are non-empty and the factory
        /// has a template for the current type. The template is formatted positionally: {0} Server,
        /// {1} Port, {2} Database, {3} Username, {4} Password.
        /// </summary>
        public string GetConnectionString()
        {
            string connectionString = string.Empty;
            if (!string.IsNullOrEmpty(this.Server)
                && !string.IsNullOrEmpty(this.Port)
                && !string.IsNullOrEmpty(this.Database)
                && !string.IsNullOrEmpty(this.Username)
                && !string.IsNullOrEmpty(this.Password))
            {
                connectionString = LedDataSourceFactory.CreateConnectionString(this.dataSourceType);
                if (!string.IsNullOrEmpty(connectionString))
                {
                    connectionString = string.Format(connectionString, this.Server, this.Port, this.Database, this.Username, this.Password);
                }
            }
            return connectionString;
        }
        /// <summary>
        /// Opens a fresh client per call and disposes it right after the query. The method returns
        /// null when the factory gives no client for this type, or the connection string is empty
        /// and the factory rejects it.
        /// </summary>
        public DataTable GetDataTable(string commandText)
        {
            DataTable dataTable = null;
            string connectionString = this.GetConnectionString();
            LedIClient client = LedDataSourceFactory.CreateClient(this.dataSourceType, connectionString);
            if (client != null)
            {
                dataTable = client.ExecuteDataTable(commandText); 
                client.Dispose();
                client = null;
            }
            return dataTable;
        }
        /// <summary>
        /// Port is nulled after the DataSourceType assignment on purpose, because that setter
        /// refills Port from the factory.
        /// </summary>
        public void Dispose()
        {
            this.DataSourceType = LedDataSourceType.Null;
            this.ID = null;
            this.Name = null;
            this.Server = null;
            this.Port = null;
            this.Database = null;
            this.Username = null;
            this.Password = null;
        }
        #region Xml
        /// <summary>
        /// With isContent true, only ID and Name are written. LedDataSourceSetting uses this shape
        /// as a reference, and SetDataSource later resolves it back to a full entry. ID is the only
        /// value written without CharacterEscape.
        /// </summary>
        public string ToXml(bool isContent = false)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("<DataSource>");
            builder.AppendLine("<ID>" + this.ID + "</ID>");
            builder.AppendLine("<Name>" + LedCommon.CharacterEscape(this.Name) + "</Name>");
            if (!isContent)
            {
                builder.AppendLine("<DataSourceType>" + (int)this.dataSourceType + "</DataSourceType>");
                builder.AppendLine("<Server>" + LedCommon.CharacterEscape(this.Server) + "</Server>");
                builder.AppendLine("<Port>" + LedCommon.CharacterEscape(this.Port) + "</Port>");
                builder.AppendLine("<Database>" + LedCommon.CharacterEscape(this.Database) + "</Database>");
                builder.AppendLine("<Username>" + LedCommon.CharacterEscape(this.Username) + "</Username>");
                builder.AppendLine("<Password>" + LedCommon.CharacterEscape(this.Password) + "</Password>");
            }
            builder.AppendLine("</DataSource>");
            return  builder.ToString();
        }
        /// <summary>
        /// Unknown child elements are ignored, and missing ones keep the constructor defaults,
        /// including a newly generated ID.
        /// </summary>
        public static LedDataSource ParseXml(XmlNode node)
        {
            LedDataSource dataSource = new LedDataSource();
            XmlNode child = node.FirstChild;
            if (child != null)
            {
                do
                {
                    string propertyName = child.Name;
                    string propertyValue = child.InnerText;
                    switch (propertyName)
                    {
                        case "ID":
                            dataSource.ID = propertyValue;
                            break;
                        case "Name":
                            dataSource.Name = LedCommon.CharacterUnescape(propertyValue);
                            break;
                        case "DataSourceType":
                            // This writes the field, not the property, so a Port element read
                            // earlier is not replaced by the factory default. int.Parse throws on
                            // non-numeric text.
                            dataSource.dataSourceType = (LedDataSourceType)(int.Parse(propertyValue));
                            break;
                        case "Server":
                            dataSource.Server = LedCommon.CharacterUnescape(propertyValue);
                            break;
                        case "Port":
                            dataSource.Port = LedCommon.CharacterUnescape(propertyValue);
                            break;
                        case "Database":
                            dataSource.Database = LedCommon.CharacterUnescape(propertyValue);
                            break;
                        case "Username":
                            dataSource.Username = LedCommon.CharacterUnescape(propertyValue);
                            break;
                        case "Password":
                            dataSource.Password = LedCommon.CharacterUnescape(propertyValue);
                            break;
                    }
                    child = child.NextSibling;
                }
                while (child != null);
            }
            return dataSource;
        }
        #endregion
        #endregion
    }
}
