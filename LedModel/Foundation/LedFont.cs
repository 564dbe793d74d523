/*
 * Holds a serialisable description of a font: its family name, size and four style flags. It
 * converts to and from System.Drawing.Font and to and from a small XML block. ToXml writes each
 * style flag as 0 or 1, and ParseXml reads those digits back into booleans. The readback methods
 * reuse the same format. GetFont may rewrite Size and FamilyName in place when they are out of
 * range.
 */
using System;
using System.Text;
using System.Xml;
using System.Drawing;

namespace LedModel.Foundation
{
    /// <summary>
    /// 字体
    /// </summary>
    [Serializable]
    public class LedFont
    {

        public LedFont()
        {
            this.FamilyName = "宋体";
            this.Size = 10.0F;

            this.Bold = false;
            this.Italic = false;
            this.Underline = false;
            this.Strikeout = false;
        }

        /// <summary>
        /// Size is taken in the source font's own unit, while GetFont rebuilds the font with the
        /// default point unit.
        /// </summary>
        public LedFont(Font font)
        {
            this.FamilyName = font.Name;
            this.Size = font.Size;

            this.Bold = font.Bold;
            this.Italic = font.Italic;
            this.Underline = font.Underline;
            this.Strikeout = font.Strikeout;
        }

        public string FamilyName { get; set; }
        public float Size { get; set; }

        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public bool Strikeout { get; set; }


        /// <summary>
        /// Merges the four flags into one FontStyle bit set; for example, Bold and Underline give
        /// Bold | Underline. The returned Font is a new disposable object owned by the caller.
        /// </summary>
        public Font GetFont()
        {
            FontStyle fs = FontStyle.Regular;
            fs = FontStyle.Regular;

            if (this.Bold)
                fs |= FontStyle.Bold;
            if (this.Italic)
                fs |= FontStyle.Italic;
            if (this.Underline)
                fs |= FontStyle.Underline;
            if (this.Strikeout)
                fs |= FontStyle.Strikeout;

            // These clamps write back into the object, so after this call a negative Size stays 0
            // and an empty name stays the default.
            if (this.Size < 0F) this.Size = 0F;
            if (string.IsNullOrEmpty(FamilyName)) FamilyName = "宋体";

            return  new Font(FamilyName, Size, fs);
        }

        /// <summary>
        /// Ignores the stored Size and clamps only the argument locally, but the FamilyName
        /// fallback still changes the object.
        /// </summary>
        public Font GetFont(float size)
        {
            FontStyle fs = FontStyle.Regular;
            fs = FontStyle.Regular;

            if (this.Bold)
                fs |= FontStyle.Bold;
            if (this.Italic)
                fs |= FontStyle.Italic;
            if (this.Underline)
                fs |= FontStyle.Underline;
            if (this.Strikeout)
                fs |= FontStyle.Strikeout;

            if (size < 0F) size = 0F;
            if (string.IsNullOrEmpty(FamilyName)) FamilyName = "宋体";

            return new Font(FamilyName, size, fs);
        }

        
        /// <summary>
        /// 复制一个对象
        /// </summary>
        /// <param name="font"></param>
        public void Copy(LedFont font)
        {
            FamilyName = font.FamilyName;
            Size = font.Size;

            Bold = font.Bold;
            Italic = font.Italic;
            Underline = font.Underline;
            Strikeout = font.Strikeout;
        }

         /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Only clears the name; the class holds no unmanaged resources. A later GetFont call
            // falls back to the default family.
            if (FamilyName != null)
            {
                FamilyName = null;
            }
           
        }

        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<Font>");
            sb.AppendLine("<FamilyName>" + FamilyName + "</FamilyName>");
            // Size uses the current culture's number format, and ParseXml's float.Parse reads it
            // under the current culture too. A round trip is therefore consistent only within the
            // same culture.
            sb.AppendLine("<Size>" + Size + "</Size>");

            // Booleans are written as 1 or 0 so that ParseXml can read them with int.Parse.
            sb.AppendLine("<Bold>" + Convert.ToInt32(Bold) + "</Bold>");
            sb.AppendLine("<Italic>" + Convert.ToInt32(Italic) + "</Italic>");
            sb.AppendLine("<Underline>" + Convert.ToInt32(Underline) + "</Underline>");
            sb.AppendLine("<Strikeout>" + Convert.ToInt32(Strikeout) + "</Strikeout>");

            sb.AppendLine("</Font>");

            return sb.ToString();
        }

        public string ToReadbackXml()
        {
            return ToXml();
        }

        /// <summary>
        /// 从XML节点中解析一个LedFont对象
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static LedFont ParseXml(XmlNode node)
        {
            LedFont font = new LedFont();

            // Starts from the defaults, so missing elements keep the default family, size 10 and
            // no styles.
            XmlNode innerNode = node.FirstChild;
            if (innerNode != null)
            {
                //获取节点中的属性，并赋值
                do
                {
                    string name = innerNode.Name;
                    string value = innerNode.InnerText;

                    switch (name)
                    {
                        case "FamilyName":
                            font.FamilyName = value;
                            break;
                        case "Size":
                            font.Size = float.Parse(value);
                            break;
                        case "Bold":
                            // Any non-zero integer counts as true, so "2" gives Bold; text that is
                            // not an integer throws.
                            font.Bold = Convert.ToBoolean(int.Parse(value));
                            break;
                        case "Italic":
                            font.Italic = Convert.ToBoolean(int.Parse(value));
                            break;
                        case "Underline":
                            font.Underline = Convert.ToBoolean(int.Parse(value));
                            break;
                        case "Strikeout":
                            font.Strikeout = Convert.ToBoolean(int.Parse(value));
                            break;
                    }

                    innerNode = innerNode.NextSibling;
                }
                while (innerNode != null);//如果节点还有兄弟节点，则设置下一个节点
            }

            return font;
        }

        /// <summary>
        /// The readback format is identical to the full format, so this just delegates.
        /// </summary>
        public static LedFont ParseReadbackXml(XmlNode node)
        {
            return ParseXml(node);
        }
    }
}
