/*
 * Defines the element types of a Modbus LED content: an empty shared base, a background that can
 * show a tooltip text, and prefix and suffix text elements. Each type renders its text with
 * GetClipBitmap at a given height and font and reports its drawn size, treating a 1x1 bitmap as
 * zero size. The owning content sets each element's X and Y before Draw paints the element onto a
 * shared bitmap. Settings are written as a Setting XML fragment and read back by walking its child
 * nodes. Copy takes the text fields from another element of the same type.
 */
using System;
using System.Text;
using System.Drawing;

using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Element.Modbus
{
    /// <summary>
    /// Modbus元素INFO
    /// </summary>
    public class LedEModbus : LedElement
    {

    }

    /// <summary>
    /// Modbus背景元素
    /// </summary>
    public class LedModbusBackground : LedEModbus
    {
        #region Construction Method

        /// <summary>
        /// The tooltip starts disabled, empty and at the origin. The Aligned coordinate mode is set
        /// here.
        /// </summary>
        public LedModbusBackground()
        {
            DataType = LedElementDataType.Modbus_Backgroud;
            DataCoordinateMode = LedElementDataCoordinateMode.Aligned;

            ToolTipEnabled = false;
            ToolTip = string.Empty;
            ToolTipPoint = new Point(0, 0);
        }

        #endregion

        #region Class Properties

        public bool ToolTipEnabled { get; set; }

        public string ToolTip { get; set; }

        /// <summary>
        /// The owning content's layout sets this each time it runs. It is not part of the setting
        /// XML.
        /// </summary>
        public Point ToolTipPoint { get; set; }

        #endregion

        #region Public Method

        public override void Copy(LedElement element)
        {
            base.Copy(element);

            // element must be a LedModbusBackground, because the cast result is used without a
            // null check.
            LedModbusBackground md = element as LedModbusBackground;
            ToolTipEnabled = md.ToolTipEnabled;
            ToolTip = md.ToolTip;
            ToolTipPoint = md.ToolTipPoint;
        }

        #endregion

        #region IDisposable接口

        /// <summary>
        /// 释放对象资源
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (ToolTip != null)
            {
                ToolTip = null;
            }
        }

        #endregion

        #region Protected Method

        protected override string ToSettingXml()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<Setting>");
            // The enabled flag is stored as 0 or 1, and the tooltip text passes through
            // LedCommon.CharacterEscape.
            sb.AppendLine("<ToolTipEnabled>" + Convert.ToInt32(ToolTipEnabled) + "</ToolTipEnabled>");
            sb.AppendLine("<ToolTip>" + LedCommon.CharacterEscape(ToolTip) + "</ToolTip>");
            sb.AppendLine("</Setting>");

            return sb.ToString();
        }

        protected override void ParseSettingXml(System.Xml.XmlNode node)
        {
            System.Xml.XmlNode cn = node.FirstChild;

            if (cn != null)
            {
                do
                {
                    string cnName = cn.Name;
                    string innerText = cn.InnerText;
                    switch (cnName)
                    {
                        case "ToolTipEnabled":
                            // Parses the flag as an integer, so any non-zero number means enabled
                            // and text such as "True" throws a FormatException.
                            ToolTipEnabled = Convert.ToBoolean(int.Parse(innerText));
                            break;
                        case "ToolTip":
                            ToolTip = LedCommon.CharacterUnescape(innerText);
                            break;
                        default:
                            break;
                    }
                    cn = cn.NextSibling;
                }
                while (cn != null);
            }
        }

        /// <summary>
        /// 绘制背景
        /// </summary>
        /// <param name="height">高</param>
        /// <param name="font">字体</param>
        /// <returns>生成的位图</returns>
        public Bitmap Draw(int height, Font font)
        {
            // The canvas size comes from this element's Width and Height, which the owner sets to
            // the full content area before calling. It is cleared to BackColor, and the tooltip is
            // drawn only when enabled. The caller owns the returned bitmap and must dispose it.
            Bitmap bmp = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bmp);

            g.Clear(BackColor);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            if (ToolTipEnabled)
            {
                Bitmap bmpTip = GetBmp(height, font);
                g.DrawImage(bmpTip, ToolTipPoint);

                bmpTip.Dispose();
                bmpTip = null;
            }

            g.Dispose();
            g = null;

            return bmp;
        }

        public Size GetDrawSize(int height, Font font)
        {
            Size size = new Size(0, 0);

            // Renders the tooltip only to measure it, then frees the bitmap. A 1x1 result counts
            // as no content and yields (0, 0). Width and Height are left unchanged here because
            // they hold the canvas size used by Draw.
            Bitmap bmpTip = GetBmp(height, font);
            if (bmpTip.Size != new Size(1, 1))
            {
                size = bmpTip.Size;
            }
            bmpTip.Dispose();
            bmpTip = null;

            return size;
        }

        /// <summary>
        /// 获取提示工具位图
        /// </summary>
        /// <param name="height">高</param>
        /// <param name="font">字体</param>
        /// <returns>位图数据</returns>
        private Bitmap GetBmp(int height, Font font)
        {
            return this.GetClipBitmap(ToolTip, height, font);
        }

        #endregion
    }

    /// <summary>
    /// Modbus后缀元素
    /// </summary>
    public class LedModbusSuffix : LedEModbus
    {
        #region Construction Method

        /// <summary>
        /// Suffix starts null, which counts as empty: the element draws nothing and measures (0,
        /// 0).
        /// </summary>
        public LedModbusSuffix()
        {
            DataType = LedElementDataType.Modbus_Suffix;
        }

        #endregion

        #region Class Properties

        public string Suffix { get; set; }

        #endregion

        #region Public Method

        public override void Copy(LedElement element)
        {
            base.Copy(element);

            // element must be a LedModbusSuffix, because the cast result is used without a null
            // check.
            Suffix = (element as LedModbusSuffix).Suffix;
        }

        #endregion

        #region Protected Method

        protected override string ToSettingXml()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<Setting>");
            // The text is written without escaping.
            sb.AppendLine("<Suffix>" + Suffix + "</Suffix>");
            sb.AppendLine("</Setting>");

            return sb.ToString();
        }

        protected override void ParseSettingXml(System.Xml.XmlNode node)
        {
            System.Xml.XmlNode cn = node.FirstChild;

            if (cn != null)
            {
                do
                {
                    string cnName = cn.Name;
                    string innerText = cn.InnerText;
                    switch (cnName)
                    {
                        case "Suffix":
                            Suffix = innerText;
                            break;
                        default:
                            break;
                    }
                    cn = cn.NextSibling;
                }
                while (cn != null);
            }
        }

        /// <summary>
        /// 绘制此元素
        /// </summary>
        /// <param name="bmp">输出用的位图</param>
        /// <param name="height">条目的可用高度</param>
        /// <param name="font">绘制所用的字体</param>
        public void Draw(Bitmap bmp, int height, Font font)
        {
            // Nothing is drawn for empty or null text. X and Y must already be set by the owner's
            // layout.
            if (Suffix == "" || Suffix == string.Empty || Suffix == null)
            {
                return;
            }

            Graphics g = Graphics.FromImage(bmp);

            Bitmap bmpPrefix = GetBmp(height, font);
            g.DrawImage(bmpPrefix, new Point(X, Y));

            g.Dispose();
            bmpPrefix.Dispose();
            g = null;
            bmpPrefix = null;
        }

        /// <summary>
        /// 获取绘制的实际大小
        /// </summary>
        /// <param name="height">高度,单位px</param>
        /// <param name="font">字体对象</param>
        /// <returns>绘制的大小,如果Suffix属性的值为空,返回大小为(0,0)</returns>
        public Size GetDrawSize(int height, Font font)
        {
            Size size = new Size(0, 0);

            // A null bitmap means empty text and yields (0, 0). Otherwise Width and Height take
            // the rendered bitmap size, even when it is 1x1 and the returned size is (0, 0).
            Bitmap bmp = GetBmp(height, font);
            if (bmp == null)
            {
                return size;
            }
            if (bmp.Size != new Size(1, 1))
            {
                size = bmp.Size;
            }
            Width = bmp.Width;
            Height = bmp.Height;
            bmp.Dispose();
            bmp = null;

            return size;
        }

        /// <summary>
        /// 获取用于上位机显示的图片
        /// </summary>
        /// <param name="height">字符的高度,单位:像素像素</param>
        /// <param name="font">选用的字体</param>
        /// <returns></returns>
        public Bitmap GetBmp(int height, Font font)
        {
            // Returns null for empty or null text, so callers must check before using the result.
            // Otherwise a new bitmap comes back that the caller must dispose.
            if (Suffix == "" || Suffix == string.Empty || Suffix == null)
            {
                return null;
            }
            return this.GetClipBitmap(Suffix, height, font);
        }

        #endregion
    }

    /// <summary>
    /// Modbus前缀元素
    /// </summary>
    public class LedModbusPrefix : LedEModbus
    {
        #region Construction Method

        /// <summary>
        /// Prefix starts null. It has the same empty-text rules as the suffix element.
        /// </summary>
        public LedModbusPrefix()
        {
            DataType = LedElementDataType.Modbus_Prefix;
        }

        #endregion

        #region Class Properties

        public string Prefix { get; set; }

        #endregion

        #region Public Method

        public override void Copy(LedElement element)
        {
            base.Copy(element);

            // element must be a LedModbusPrefix, because the cast result is used without a null
            // check.
            Prefix = (element as LedModbusPrefix).Prefix;
        }

        #endregion

        #region Protected Method

        protected override string ToSettingXml()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<Setting>");
            // The text is written without escaping, and the parser below reads it back as plain
            // inner text.
            sb.AppendLine("<Prefix>" + Prefix + "</Prefix>");
            sb.AppendLine("</Setting>");

            return sb.ToString();
        }

        protected override void ParseSettingXml(System.Xml.XmlNode node)
        {
            System.Xml.XmlNode cn = node.FirstChild;

            if (cn != null)
            {
                do
                {
                    string cnName = cn.Name;
                    string innerText = cn.InnerText;
                    switch (cnName)
                    {
                        case "Prefix":
                            Prefix = innerText;
                            break;
                        default:
                            break;
                    }
                    cn = cn.NextSibling;
                }
                while (cn != null);
            }
        }

        /// <summary>
        /// 绘制此元素
        /// </summary>
        /// <param name="bmp">输出用的位图</param>
        /// <param name="height">条目的可用高度</param>
        /// <param name="font">绘制所用的字体</param>
        public void Draw(Bitmap bmp, int height, Font font)
        {
            // Nothing is drawn for empty or null text. It draws at the X and Y set by the owner's
            // layout.
            if (Prefix == "" || Prefix == string.Empty || Prefix == null)
            {
                return;
            }

            Graphics g = Graphics.FromImage(bmp);

            Bitmap bmpPrefix = GetBmp(height, font);
            g.DrawImage(bmpPrefix, new Point(X, Y));

            g.Dispose();
            bmpPrefix.Dispose();
            g = null;
            bmpPrefix = null;
        }

        /// <summary>
        /// 获取绘制的实际大小
        /// </summary>
        /// <param name="height">高度,单位px</param>
        /// <param name="font">字体对象</param>
        /// <returns>绘制的大小,如果Prefix属性的值为空,返回大小为(0,0)</returns>
        public Size GetDrawSize(int height, Font font)
        {
            Size size = new Size(0, 0);

            // Empty text returns (0, 0) and leaves Width and Height unchanged. Otherwise they take
            // the rendered size, while a 1x1 result is reported as (0, 0).
            Bitmap bmp = GetBmp(height, font);
            if (bmp == null)
            {
                return size;
            }
            if (bmp.Size != new Size(1, 1))
            {
                size = bmp.Size;
            }
            Width = bmp.Width;
            Height = bmp.Height;
            bmp.Dispose();
            bmp = null;

            return size;
        }

        /// <summary>
        /// 获取用于上位机显示的图片
        /// </summary>
        /// <param name="height">字符的高度,单位:像素像素</param>
        /// <param name="font">选用的字体</param>
        /// <returns></returns>
        public Bitmap GetBmp(int height, Font font)
        {
            // Returns null for empty or null text. Otherwise the caller gets a new bitmap and must
            // dispose it.
            if (Prefix == "" || Prefix == string.Empty || Prefix == null)
            {
                return null;
            }
            return this.GetClipBitmap(Prefix, height, font);
        }

        #endregion
    }
}
