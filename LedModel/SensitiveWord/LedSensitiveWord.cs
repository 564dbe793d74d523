/*
 * Holds one sensitive-word entry with an on/off flag and converts it to and from a small XML
 * fragment. ToXml writes Enabled as 0 or 1 and escapes WordEntry, and ParseXml reads those
 * children back, starting from the defaults of disabled and empty.
 */
#region 命名空间导入

using System;
using System.Text;
using System.Xml;

#endregion 命名空间导入

namespace LedModel.SensitiveWord
{
    #region LedSensitiveWord
    /// <summary>
    /// LedSensitiveWord
    /// </summary>
    public class LedSensitiveWord
    {
        #region 构造方法
        public LedSensitiveWord()
        {
            Enabled = false;
            WordEntry = string.Empty;
        }
        #endregion 构造方法

        #region 属性
        public bool Enabled { get; set; }
        public string WordEntry { get; set; }
        #endregion 属性

        #region 方法

        /// <summary>
        /// WordEntry is escaped with SecurityElement.Escape, so "a &amp; b" is written as "a
        /// &amp;amp; b"; InnerText on parsing yields the unescaped text again.
        /// </summary>
        public string ToXml()
        {
            StringBuilder stb = new StringBuilder();

            stb.AppendLine("<SensitiveWord>");
            stb.AppendLine("<Enabled>" + Convert.ToInt32(Enabled) + "</Enabled>");
            stb.AppendLine("<WordEntry>" + System.Security.SecurityElement.Escape(WordEntry) + "</WordEntry>"); 
            stb.AppendLine("</SensitiveWord>");

            return stb.ToString();
        }

        /// <summary>
        /// Unknown children are skipped; Enabled accepts any integer, with nonzero meaning true,
        /// and a non-numeric value makes int.Parse throw FormatException.
        /// </summary>
        public static LedSensitiveWord ParseXml(XmlNode node)
        {
            LedSensitiveWord ledSensitiveWord = new LedSensitiveWord();

            XmlNode tngNode = node.FirstChild;
            if (tngNode != null)
            {
                string strKey = string.Empty;
                string strValue = string.Empty;

                while (tngNode != null)
                {
                    strKey = tngNode.Name;
                    strValue = tngNode.InnerText;

                    switch (strKey)
                    {
                        case "Enabled":
                            ledSensitiveWord.Enabled = Convert.ToBoolean(int.Parse(strValue));
                            break;
                        case "WordEntry":
                            ledSensitiveWord.WordEntry = strValue;
                            break;
                    }

                    tngNode = tngNode.NextSibling;
                }
            }

            return ledSensitiveWord;
        }

        #endregion 方法
    }
    #endregion LedSensitiveWord
}
