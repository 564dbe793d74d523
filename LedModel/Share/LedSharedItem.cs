/*
 * Item whose data is taken from another LedItem through Share, while only its ID, No and Enabled
 * flag are written to XML. ParseXml therefore restores just those three fields, and everything
 * else stays as the constructors left it until Share assigns it.
 */
#region 命名空间导入

using System;
using System.Text;

using LedModel.Foundation;
using LedModel.Enum;

using System.Xml;

#endregion 命名空间导入

namespace LedModel.Share
{
    #region LedSharedItem
    public class LedSharedItem : LedItem
    {
        #region 变量

        #region 构造方法
        public LedSharedItem()
        {
            Enabled = true;
        }
        #endregion 构造方法

        #endregion 变量

        #region 事件       

        #endregion 事件

        #region 属性
        /// <summary>
        /// Share overwrites this with the source item's Enabled; ToXml stores it as 0 or 1.
        /// </summary>
        public bool Enabled { get; set; }
        #endregion 属性

        #region 方法

        /// <summary>
        /// Assigns each member from item without any Copy or Clone call; No is not taken over, and
        /// item must not be null.
        /// </summary>
        public void Share(LedItem item)
        {
            ID = item.ID;
            TextName = item.TextName;
            ValueName = item.ValueName;
            Enabled = item.Enabled;
            DataOffset = item.DataOffset;
            SharedItemOfPanelIDs = item.SharedItemOfPanelIDs;

            SelectedSubarea = item.SelectedSubarea;

            Edge = item.Edge;
            Background = item.Background;

            PlaySetting = item.PlaySetting;

            Subareas = item.Subareas;
            Edges = item.Edges;
            Backgrounds = item.Backgrounds;

            ParentPanel = item.ParentPanel;
        }

        /// <summary>
        /// Writes only ID, No and Enabled; no subareas, edges or backgrounds are serialized for a
        /// shared item.
        /// </summary>
        public override string ToXml()
        {
            StringBuilder stb = new StringBuilder();

            stb.AppendLine("<SharedItem>");

            stb.AppendLine("<ID>" + ID + "</ID>");
            stb.AppendLine("<No>" + No + "</No>");
            stb.AppendLine("<Enabled>" + Convert.ToInt32(Enabled) + "</Enabled>");

            stb.AppendLine("</SharedItem>");

            return stb.ToString();
        }

        /// <summary>
        /// Edges and Backgrounds are emptied only when the node has children. ID is parsed as uint,
        /// so a negative or non-numeric value throws, and unknown children are ignored.
        /// </summary>
        public static LedSharedItem ParseXml(XmlNode node)
        {
            LedSharedItem ledItem = new LedSharedItem();

            XmlNode tngNode = node.FirstChild;
            if (tngNode != null)
            {
                ledItem.Edges.Clear();
                ledItem.Backgrounds.Clear();

                string strKey = string.Empty;
                string strValue = string.Empty;

                while (tngNode != null)
                {
                    strKey = tngNode.Name;
                    strValue = tngNode.InnerText;

                    switch (strKey)
                    {
                        case "ID":
                            ledItem.ID = uint.Parse(strValue);
                            break;
                        case "No":
                            ledItem.No = int.Parse(strValue);
                            break;
                        case "Enabled":
                            ledItem.Enabled = Convert.ToBoolean(int.Parse(strValue));
                            break;
                    }

                    tngNode = tngNode.NextSibling;
                }
            }

            return ledItem;
        }
        #endregion 方法

        #region 内部方法
        #endregion 内部方法

        #region 动态方法 
        #endregion 动态方法

        #region 静态方法 
        #endregion 静态方法
    }
    #endregion LedSharedItem
}
