/*
 * Renders the counter's year-unit label, choosing its text from LedCommonConst.CounterYearUnits by
 * the integer value of UnitStyle. The style round-trips through a Setting fragment: ToSettingXml
 * writes it and ParseSettingXml reads it back. Draw and GetDrawSize both build the label bitmap
 * through GetBmp, and GetDrawSize also stores the bitmap's dimensions in Width and Height.
 */
using System;
using System.Xml;
using System.Drawing;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Counter
{
    /// <summary>
    /// 年单位
    /// </summary>
    public class LedCounterYearUnit : LedElement
    {
        public LedCounterYearUnit()
        {
            this.DataType = Enum.LedElementDataType.Counter_Year_Unit;
            this.UnitStyle = LedCounterYearUnitStyle.Year_CHN_Abb;
        }

        /// <summary>
        /// 年单位样式 
        /// </summary>
        public LedCounterYearUnitStyle UnitStyle { get; set; }

        /// <summary>
        /// 复制
        /// </summary>
        public override void Copy(LedElement element)
        {
            // The base class copies the shared element state first, then the unit style is taken
            // from the source, which must be a LedCounterYearUnit.
            base.Copy(element);
            LedCounterYearUnit vlDigital = element as LedCounterYearUnit;
            this.UnitStyle = vlDigital.UnitStyle;
        }

        /// <summary>
        /// 生成自定义区域设置
        /// </summary>
        protected override string ToSettingXml()
        {
            System.Text.StringBuilder vlStr = new System.Text.StringBuilder();

            vlStr.AppendLine("<Setting>");

            // The enum is written as its integer value, so ParseSettingXml can cast it straight
            // back.
            vlStr.AppendLine("<UnitStyle>" + (int)this.UnitStyle + "</UnitStyle>");

            vlStr.AppendLine("</Setting>");

            return vlStr.ToString();
        }

        /// <summary>
        /// 解析自定义区域XML
        /// </summary>
        /// <param name="node">XML节点</param>
        protected override void ParseSettingXml(XmlNode node)
        {
            XmlNode vlRootNode;
            XmlNode vlNode;
            string vlNodeName;
            string vlNodeValue;

            vlRootNode = node.FirstChild;
            // Walks every child of the setting node; names other than UnitStyle are skipped, and
            // non-numeric text makes int.Parse throw.
            while (vlRootNode != null)
            {
                vlNodeName = vlRootNode.Name;
                vlNodeValue = vlRootNode.InnerText;

                switch (vlNodeName)
                {
                    case "UnitStyle":
                        this.UnitStyle = (LedCounterYearUnitStyle)int.Parse(vlNodeValue);
                        break;
                }
                vlNode = vlRootNode.NextSibling;
                vlRootNode = vlNode;
            }
        }

        /// <summary>
        /// 绘制
        /// </summary>
        public void Draw(Bitmap bmp, int height, Font font)
        {
            Graphics vlGraphics = Graphics.FromImage(bmp);

            Bitmap vlBmp = this.GetBmp(height, font);

            // The label is placed at the element's own X and Y inside the target bitmap.
            vlGraphics.DrawImage(vlBmp, new Point(this.X, this.Y));

            vlGraphics.Dispose();
            vlBmp.Dispose();

            vlGraphics = null;
            vlBmp = null;
        }

        /// <summary>
        /// 获取绘制大小
        /// </summary>
        public Size GetDrawSize(int height, Font font)
        {
            Size vlSize = new Size(0, 0);

            Bitmap vlBmp = this.GetBmp(height, font);
            // A 1x1 bitmap counts as empty and gives size (0, 0), yet Width and Height below are
            // still set to 1.
            if (vlBmp.Size != new Size(1, 1))
            {
                vlSize = vlBmp.Size;
            }

            this.Width = vlBmp.Width;
            this.Height = vlBmp.Height;

            vlBmp.Dispose();
            vlBmp = null;

            return vlSize;
        }

        public Bitmap GetBmp(int height, Font font)
        {
            // The enum's integer value is the array index, so every UnitStyle value must be a
            // valid index into CounterYearUnits.
            return GetClipBitmap(LedModel.Const.LedCommonConst.CounterYearUnits[(int)this.UnitStyle], height, font);
        }
    }
}
