/*
 * Binds a data source to a query and turns the query's result into multi-line text. GetMText runs
 * CommandText against DataSource and flattens the rows. ToXml stores the data source only by ID
 * and Name, so after ParseXml the DataSource is a stub until SetDataSource swaps in the matching
 * full entry from a list. Enabled, State and Interval are stored and round-tripped here but not
 * acted on.
 */
using System;
using System.Collections.Generic;
using System.Text; 
using System.Xml;
using System.Data;
using LedModel.Enum;
using LedModel.Factory;
using LedModel.Foundation;
using LedModel.DataSource.Client;

namespace LedModel.DataSource
{
    public class LedDataSourceSetting 
    {
        #region 构造
        public LedDataSourceSetting()
        {
            this.Enabled = false;
            this.State = LedRunningState.Stopped;
            this.DataSource = null;
            this.CommandText = string.Empty;
            this.Interval = 10;
        }
        #endregion
        #region 属性
        public bool Enabled { get; set; }
        public LedRunningState State { get; set; }
        public LedDataSource DataSource { get; set; }
        public string CommandText { get; set; }
        public int Interval { get; set; }
        #endregion
        #region 方法
        /// <summary>
        /// Replaces the stub with the first list entry whose ID and Name both match. With no match,
        /// a null list or no current DataSource, nothing changes. Entries are compared by reference
        /// to strings' values, and a null entry in the list would throw.
        /// </summary>
        public void SetDataSource(IList<LedDataSource> dataSources)
        {
            if ((dataSources != null) && (this.DataSource != null))
            {
                for (int i = 0; i < dataSources.Count; i++)
                {
                    if ((dataSources[i].ID == this.DataSource.ID) 
                        && (dataSources[i].Name == this.DataSource.Name))
                    { 
                        this.DataSource = dataSources[i];
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Within a row, the non-empty cell texts are joined with no separator, and every row ends
        /// with CRLF. Rows (A, B) and (C, DBNull) give "AB\r\nC\r\n", because DBNull's text is
        /// empty and is skipped. A null table or an empty table yields an empty string.
        /// </summary>
        public string GetMText()
        {
            string value = string.Empty;
            if (this.DataSource != null)
            {
                DataTable dataTable = this.DataSource.GetDataTable(this.CommandText);
                if ((dataTable!= null) && (dataTable.Rows.Count > 0))
                {
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        for (int j = 0; j < dataTable.Columns.Count; j++)
                        {
                            object cellValue = dataTable.Rows[i][j];
                            if ((cellValue != null) && !string.IsNullOrEmpty(cellValue.ToString()))
                            {
                                value = value + cellValue.ToString();
                            }
                        }
                        value = value + "\r\n";
                    }
                }
            }
            return value;
        }
        #region Xml
        public string ToXml()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("<DataSourceSetting>");
            // Enabled is written as 0 or 1, and ParseXml reads it back through int.Parse, where
            // any non-zero value means true.
            builder.AppendLine("<Enabled>" + Convert.ToInt32(this.Enabled) + "</Enabled>");
            builder.AppendLine("<State>" + (int)this.State + "</State>");
            if (this.DataSource != null)
            {
                // Content mode keeps connection details and the password out of this fragment.
                builder.AppendLine(this.DataSource.ToXml(true));
            }
            builder.AppendLine("<CommandText>" + LedCommon.CharacterEscape(this.CommandText) + "</CommandText>");
            builder.AppendLine("<Interval>" + this.Interval + "</Interval>");
            builder.AppendLine("</DataSourceSetting>");
            return builder.ToString();
        }
        public static LedDataSourceSetting ParseXml(XmlNode node)
        {
            LedDataSourceSetting dataSourceSetting = new LedDataSourceSetting();
            XmlNode child = node.FirstChild;
            if (child != null)
            {
                do
                {
                    string propertyName = child.Name;
                    string propertyValue = child.InnerText;
                    switch (propertyName)
                    {
                        case "Enabled":
                            dataSourceSetting.Enabled = Convert.ToBoolean(int.Parse(propertyValue));
                            break;
                        case "State":
                            dataSourceSetting.State = (LedRunningState)(int.Parse(propertyValue));
                            break;
                        case "DataSource":
                            // The nested element yields only ID and Name. Call SetDataSource
                            // afterwards to attach the full connection settings.
                            dataSourceSetting.DataSource = LedDataSource.ParseXml(child);
                            break;
                        case "CommandText":
                            dataSourceSetting.CommandText = LedCommon.CharacterUnescape(propertyValue);
                            break;
                        case "Interval":
                            // A non-numeric Interval, State or Enabled value makes int.Parse
                            // throw, which aborts the whole parse.
                            dataSourceSetting.Interval = int.Parse(propertyValue);
                            break;
                    }
                    child = child.NextSibling;
                }
                while (child != null);
            }
            return dataSourceSetting;
        }
        #endregion
        #endregion
    }
}
