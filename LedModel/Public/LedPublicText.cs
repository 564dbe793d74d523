/*
 * Holds a public-screen text and converts it to and from XML. ToXml wraps the shared LedPublic
 * settings and an escaped Text element inside a PublicText element, and ParseXml reads that layout
 * back.
 */
using System.Xml;
using System.Text;

namespace LedModel.Public
{
    // 公屏文字資料類別
    public class LedPublicText : LedPublic
    {
        // 建構元
        public LedPublicText()
        {
            Text = string.Empty;
        }

        #region 屬性

        // 文字
        public string Text { get; set; }

#endregion

        #region 方法

        // 轉換成XML程式碼
        public string ToXml()
        {
            StringBuilder retn = new StringBuilder();
            retn.AppendLine("<PublicText>");
            retn.Append(ToSettingXml());
            // Text is escaped here and unescaped in ParseXml, so the two calls must stay paired.
            retn.AppendLine("<Text>" + Foundation.LedCommon.CharacterEscape(Text) + "</Text>");
            retn.AppendLine("</PublicText>");
            return retn.ToString();
        }

        // 轉換成設定XML程式碼
        public string ToSettingXml()
        {
            StringBuilder retn = new StringBuilder();
            retn.Append(base.ToXml());
            return retn.ToString();
        }

        // 解析XML
        public static LedPublicText ParseXml(XmlNode node)
        {
            LedPublicText retn = new LedPublicText();

            XmlNode pathNode = node.FirstChild;
            if (pathNode != null)
            {
                // Children are scanned in order and unknown names are skipped. A repeated Text
                // element overwrites the earlier one, and a node with no children yields an
                // instance with empty Text.
                do
                {
                    string nodeName = pathNode.Name;
                    string nodeText = pathNode.InnerText;

                    switch (nodeName)
                    {
                        case "Public": retn.Copy(LedPublic.ParseXml(pathNode)); break;
                        case "Text": retn.Text = Foundation.LedCommon.CharacterUnescape(nodeText); break;
                        default: break;
                    }

                    pathNode = pathNode.NextSibling;
                } while (pathNode != null);
            }

            return retn;
        }

        // 解析XML
        public static LedPublicText ParseSettingXml(XmlNode node)
        {
            LedPublicText retn = new LedPublicText();
            // Unlike ParseXml, this passes the given node itself to LedPublic.ParseXml, so the
            // caller should supply the settings node rather than the PublicText wrapper.
            retn.Copy(LedPublic.ParseXml(node));
            return retn;
        }

        #endregion
    }
}
