/*
 * Models the background of an analogue clock face on an LED display element: twelve hour positions
 * and forty-eight minute marks arranged in a ring, plus optional centred text, four-corner text
 * and vertical couplet text. Settings travel through two XML shapes. ToSettingXml writes the
 * Setting block and ParseSettingXml reads it. ToReadbackXml writes a readback layout, and the four
 * ParseReadback methods each read one block of it back. Draw renders everything onto one bitmap of
 * the element's size, drawing the scale first and the text layers over it. ToBytes and ToLBytes
 * set DataFormat before delegating, and ToBmpDataBytes repacks the base bitmap data per colour for
 * L series screens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Xml;

using LedModel.Enum;
using LedModel.Foundation;
using LedModel.Const;

namespace LedModel.Element.Dial
{
    /// <summary>
    /// 表表盘背景元素
    /// </summary>
    public class LedDialBackground : LedElement
    {
        /// <summary>
        /// 构造
        /// </summary>
        public LedDialBackground()
        {
            DataType = LedElementDataType.Dial_Background;
            DataCoordinateMode = LedElementDataCoordinateMode.Aligned;

            // Defaults are round marks and all three text layers off. The centred text is seeded
            // with a sample string. The corner text gets four comma-separated characters, so
            // DrawCornersText finds exactly four parts once the layer is enabled.
            DialScaleStyle = LedDialScaleStyle.Circle;
            FixedTextEnabled = false;
            CornersTextEnabled = false;
            CoupletTextEnabled = false;

            FixedText = new LedText("北京");
            CornersText = new LedText("万,事,如,意");
            CoupletTextLeft = new LedText();
            CoupletTextRight = new LedText();

            // All three mark colours start from ForeColor as left by the base constructor, which
            // runs before this body. Zero deltas keep the mark and numeral sizes that DrawScale
            // computes from the square's side.
            TSNTScaleColor = ForeColor;
            TSNTScaleDelta = 0;
            HourScaleColor = ForeColor;
            HourScaleDelta = 0;
            MinuteScaleColor = ForeColor;
            MinuteScaleDelta = 0;
        }

        /// <summary>
        /// 表盘刻度样式
        /// </summary>
        public LedDialScaleStyle DialScaleStyle
        {
            // Circle and Square choose the shape of the filled hour marks in DrawScale. Any other
            // value draws the hour numbers as text instead, and Roman_Numerals swaps in strings
            // from LedCommonConst.RomanNumerals. Minute marks are round only for Circle and square
            // for every other style.
            get;
            set;
        }

        /// <summary>
        /// 居中文本是否启用
        /// </summary>
        public bool FixedTextEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// 四角文本是否启用
        /// </summary>
        public bool CornersTextEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// 对联文本是否启用
        /// </summary>
        public bool CoupletTextEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// 居中文本
        /// </summary>
        public LedText FixedText
        {
            get;
            set;
        }

        /// <summary>
        /// 四角文本
        /// </summary>
        public LedText CornersText
        {
            // DrawCornersText splits this Text on commas. It draws only when there are exactly
            // four non-empty parts, in the order top-left, bottom-left, top-right, bottom-right.
            get;
            set;
        }

        /// <summary>
        /// 对联左侧文本
        /// </summary>
        public LedText CoupletTextLeft
        {
            get;
            set;
        }

        /// <summary>
        /// 对联右侧文本
        /// </summary>
        public LedText CoupletTextRight
        {
            get;
            set;
        }

        /// <summary>
        /// 时,十,整刻度颜色
        /// </summary>
        public Color TSNTScaleColor
        {
            // Colour for the marks or numbers at the 3, 6, 9 and 12 positions, the hours that are
            // multiples of three.
            get;
            set;
        }

        /// <summary>
        /// 时,十,整刻度偏差值
        /// </summary>
        public int TSNTScaleDelta
        {
            // Added both to the side of the 3/6/9/12 marks (side / 15) and to the numeral font
            // size at those positions. It also changes the ring radius, because DrawScale insets
            // every mark by half this mark size. A total below zero is clamped to a zero-size
            // mark.
            get;
            set;
        }

        /// <summary>
        /// 时刻度颜色
        /// </summary>
        public Color HourScaleColor
        {
            get;
            set;
        }

        /// <summary>
        /// 时刻度偏差值
        /// </summary>
        public int HourScaleDelta
        {
            // Added to the side of the other eight hour marks (side / 15) and to their numeral
            // font size. A negative total clamps to zero.
            get;
            set;
        }

        /// <summary>
        /// 分刻度颜色
        /// </summary>
        public Color MinuteScaleColor
        {
            get;
            set;
        }

        /// <summary>
        /// 分刻度偏差值
        /// </summary>
        public int MinuteScaleDelta
        {
            // Added to the minute mark side (side / 40). A total below zero clamps to zero, which
            // makes the minute marks vanish.
            get;
            set;
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        /// <param name="element">源元素</param>
        public override void Copy(LedElement element)
        {
            base.Copy(element);

            // element must be a LedDialBackground: the as-cast gives null for any other type, and
            // the first property read below would then throw. The texts are copied into this
            // instance's existing LedText objects, so those must not have been cleared by Dispose.
            LedDialBackground e = element as LedDialBackground;

            this.DialScaleStyle = e.DialScaleStyle;
            this.FixedTextEnabled = e.FixedTextEnabled;
            this.CornersTextEnabled = e.CornersTextEnabled;
            this.CoupletTextEnabled = e.CoupletTextEnabled;

            this.FixedText.Copy(e.FixedText);
            this.CornersText.Copy(e.CornersText);
            this.CoupletTextLeft.Copy(e.CoupletTextLeft);
            this.CoupletTextRight.Copy(e.CoupletTextRight);

            this.TSNTScaleColor = e.TSNTScaleColor;
            this.TSNTScaleDelta = e.TSNTScaleDelta;
            this.HourScaleColor = e.HourScaleColor;
            this.HourScaleDelta = e.HourScaleDelta;
            this.MinuteScaleColor = e.MinuteScaleColor;
            this.MinuteScaleDelta = e.MinuteScaleDelta;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public override void Dispose()
        {
            // Base resources are released first, then each text object is disposed and its
            // reference cleared. A repeated Dispose skips the cleared texts, but Copy, Draw and
            // the XML methods need them non-null.
            base.Dispose();

            if (FixedText != null)
            {
                FixedText.Dispose();
                FixedText = null;
            }
            if (CornersText != null)
            {
                CornersText.Dispose();
                CornersText = null;
            }
            if (CoupletTextLeft != null)
            {
                CoupletTextLeft.Dispose();
                CoupletTextLeft = null;
            }
            if (CoupletTextRight != null)
            {
                CoupletTextRight.Dispose();
                CoupletTextRight = null;
            }
        }

        /// <summary>
        /// 转换Setting节点的Xml
        /// </summary>
        /// <returns>Setting节点的Xml</returns>
        protected override string ToSettingXml()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<Setting>");

            // Enums are written as their integer value, flags as 0 or 1 via Convert.ToInt32, and
            // colours as the signed 32-bit ARGB value, so ParseSettingXml can restore each one
            // with int.Parse. For example, opaque red is written as -65536.
            sb.AppendLine("<DialScaleStyle>" + (int)DialScaleStyle + "</DialScaleStyle>");
            sb.AppendLine("<FixedTextEnabled>" + Convert.ToInt32(FixedTextEnabled) + "</FixedTextEnabled>");
            sb.AppendLine("<CornersTextEnabled>" + Convert.ToInt32(CornersTextEnabled) + "</CornersTextEnabled>");
            sb.AppendLine("<CoupletTextEnabled>" + Convert.ToInt32(CoupletTextEnabled) + "</CoupletTextEnabled>");

            sb.AppendLine("<TSNTScaleColor>" + TSNTScaleColor.ToArgb() + "</TSNTScaleColor>");
            sb.AppendLine("<TSNTScaleDelta>" + TSNTScaleDelta + "</TSNTScaleDelta>");
            sb.AppendLine("<HourScaleColor>" + HourScaleColor.ToArgb() + "</HourScaleColor>");
            sb.AppendLine("<HourScaleDelta>" + HourScaleDelta + "</HourScaleDelta>");
            sb.AppendLine("<MinuteScaleColor>" + MinuteScaleColor.ToArgb() + "</MinuteScaleColor>");
            sb.AppendLine("<MinuteScaleDelta>" + MinuteScaleDelta + "</MinuteScaleDelta>");

            // The prefix strings are passed to LedText.ToXml, which supplies the nested XML for
            // each of the four texts.
            sb.Append(FixedText.ToXml("Fixed"));
            sb.Append(CornersText.ToXml("Corners"));
            sb.Append(CoupletTextLeft.ToXml("CoupletLeft"));
            sb.Append(CoupletTextRight.ToXml("CoupletRight"));

            sb.AppendLine("</Setting>");

            return sb.ToString();
        }

        /// <summary>
        /// 转换回读显示节点的Xml
        /// </summary>
        /// <returns>回读显示节点的Xml</returns>
        public string ToReadbackXml()
        {
            StringBuilder sb = new StringBuilder();

            // The Caption, Corners and Couplet blocks each pair an Enabled flag with the text's
            // readback XML, and a Scale block follows them. ParseReadbackFixedXml,
            // ParseReadbackCornersXml, ParseReadbackCoupletXml and ParseReadbackScaleXml each read
            // one of these blocks.
            sb.AppendLine("<Caption>");
            sb.AppendLine("<Enabled>" + Convert.ToInt32(FixedTextEnabled) + "</Enabled>");
            sb.Append(FixedText.ToReadbackXml());
            sb.AppendLine("</Caption>");

            sb.AppendLine("<Corners>");
            sb.AppendLine("<Enabled>" + Convert.ToInt32(CornersTextEnabled) + "</Enabled>");
            sb.Append(CornersText.ToReadbackXml());
            sb.AppendLine("</Corners>");

            // The couplet block reuses the left text's readback XML for the shared settings. Its
            // Text element is then replaced by one that holds both the Left and the Right strings.
            string couplet = CoupletTextLeft.ToReadbackXml();

            StringBuilder tempSb = new StringBuilder();
            tempSb.AppendLine("<Text>");
            tempSb.AppendLine("<Left>" + CoupletTextLeft.Text + "</Left>");
            tempSb.AppendLine("<Right>" + CoupletTextRight.Text + "</Right>");
            tempSb.AppendLine("</Text>");

            // The splice happens only when both tags are found. Otherwise the left text's XML is
            // used unchanged and the right-hand string is not written. The cut resumes after the
            // seven characters of "</Text>" plus two more characters, and the line break that ends
            // tempSb takes their place.
            int textStart = couplet.IndexOf("<Text>");
            int textEnd = couplet.IndexOf("</Text>");

            if (textStart > -1 && textEnd > -1)
            {
                couplet = couplet.Substring(0, textStart) + tempSb.ToString() + couplet.Substring(textEnd + 7 + 2);
            }

            sb.AppendLine("<Couplet>");
            sb.AppendLine("<Enabled>" + Convert.ToInt32(CoupletTextEnabled) + "</Enabled>");
            sb.Append(couplet);
            sb.AppendLine("</Couplet>");

            // Scale values use the same integer encodings as the Setting block, grouped per mark
            // kind with Delta before Color.
            sb.AppendLine("<Scale>");
            sb.AppendLine("<Style>" + (int)DialScaleStyle + "</Style>");

            sb.AppendLine("<TSNT>");
            sb.AppendLine("<Delta>" + TSNTScaleDelta + "</Delta>");
            sb.AppendLine("<Color>" + TSNTScaleColor.ToArgb() + "</Color>");
            sb.AppendLine("</TSNT>");

            sb.AppendLine("<Hour>");
            sb.AppendLine("<Delta>" + HourScaleDelta + "</Delta>");
            sb.AppendLine("<Color>" + HourScaleColor.ToArgb() + "</Color>");
            sb.AppendLine("</Hour>");

            sb.AppendLine("<Minute>");
            sb.AppendLine("<Delta>" + MinuteScaleDelta + "</Delta>");
            sb.AppendLine("<Color>" + MinuteScaleColor.ToArgb() + "</Color>");
            sb.AppendLine("</Minute>");

            sb.AppendLine("</Scale>");

            return sb.ToString();
        }

        /// <summary>
        /// 解析Setting节点的Xml
        /// </summary>
        /// <param name="node">节点</param>
        protected override void ParseSettingXml(XmlNode node)
        {
            // Walks the direct children of the Setting node in any order, applying each recognised
            // tag and ignoring all others. A node with no children leaves every property as it
            // was.
            XmlNode curNode = node.FirstChild;

            if (curNode != null)
            {
                do
                {
                    string nodeName = curNode.Name;
                    string nodeText = curNode.InnerText;

                    switch (nodeName)
                    {
                        case "DialScaleStyle":
                            // int.Parse throws FormatException on non-numeric text. Parsing then
                            // stops part way, and the fields read before that point stay applied.
                            DialScaleStyle = (LedDialScaleStyle)int.Parse(nodeText);
                            break;
                        case "FixedTextEnabled":
                            // Any nonzero integer reads as true, so the 0 and 1 written by
                            // ToSettingXml round-trip.
                            FixedTextEnabled = Convert.ToBoolean(int.Parse(nodeText));
                            break;
                        case "CornersTextEnabled":
                            CornersTextEnabled = Convert.ToBoolean(int.Parse(nodeText));
                            break;
                        case "CoupletTextEnabled":
                            CoupletTextEnabled = Convert.ToBoolean(int.Parse(nodeText));
                            break;
                        case "TSNTScaleColor":
                            // FromArgb(int) restores the alpha channel as well, so -65536 becomes
                            // opaque red again.
                            TSNTScaleColor = Color.FromArgb(int.Parse(nodeText));
                            break;
                        case "TSNTScaleDelta":
                            TSNTScaleDelta = int.Parse(nodeText);
                            break;
                        case "HourScaleColor":
                            HourScaleColor = Color.FromArgb(int.Parse(nodeText));
                            break;
                        case "HourScaleDelta":
                            HourScaleDelta = int.Parse(nodeText);
                            break;
                        case "MinuteScaleColor":
                            MinuteScaleColor = Color.FromArgb(int.Parse(nodeText));
                            break;
                        case "MinuteScaleDelta":
                            MinuteScaleDelta = int.Parse(nodeText);
                            break;
                        case "FixedText":
                            // These cases replace the LedText instance with a new one from
                            // LedText.ParseXml rather than copying into the existing object.
                            FixedText = LedText.ParseXml(curNode);
                            break;
                        case "CornersText":
                            CornersText = LedText.ParseXml(curNode);
                            break;
                        case "CoupletLeftText":
                            CoupletTextLeft = LedText.ParseXml(curNode);
                            break;
                        case "CoupletRightText":
                            CoupletTextRight = LedText.ParseXml(curNode);
                            break;
                        default:
                            break;
                    }
                    curNode = curNode.NextSibling;
                }
                while (curNode != null);
            }
        }

        /// <summary>
        /// 解析回读显示节点的居中文本Xml
        /// </summary>
        /// <param name="node">节点</param>
        public void ParseReadbackFixedXml(XmlNode node)
        {
            // The whole node goes to LedText.ParseReadbackXml for the text settings, and then its
            // Enabled child sets the flag. This mirrors the Caption block that ToReadbackXml
            // writes.
            FixedText = LedText.ParseReadbackXml(node);

            XmlNode curNode = node.FirstChild;

            if (curNode != null)
            {
                do
                {
                    string nodeName = curNode.Name;
                    string nodeText = curNode.InnerText;

                    switch (nodeName)
                    {
                        case "Enabled":
                            FixedTextEnabled = Convert.ToBoolean(int.Parse(nodeText));
                            break;
                        default:
                            break;
                    }
                    curNode = curNode.NextSibling;
                }
                while (curNode != null);
            }
        }

        /// <summary>
        /// 解析回读显示节点的四角文本Xml
        /// </summary>
        /// <param name="node">节点</param>
        public void ParseReadbackCornersXml(XmlNode node)
        {
            // Same pattern as the centred text, applied to the Corners block and its flag.
            CornersText = LedText.ParseReadbackXml(node);

            XmlNode curNode = node.FirstChild;

            if (curNode != null)
            {
                do
                {
                    string nodeName = curNode.Name;
                    string nodeText = curNode.InnerText;

                    switch (nodeName)
                    {
                        case "Enabled":
                            CornersTextEnabled = Convert.ToBoolean(int.Parse(nodeText));
                            break;
                        default:
                            break;
                    }
                    curNode = curNode.NextSibling;
                }
                while (curNode != null);
            }
        }

        /// <summary>
        /// 解析回读显示节点的下方对联文本Xml
        /// </summary>
        /// <param name="node">节点</param>
        public void ParseReadbackCoupletXml(XmlNode node)
        {
            // Both sides are parsed from the same node, so they start with identical font, colour
            // and offset settings. The Text child then overwrites each side's string from its Left
            // and Right children, matching the splice in ToReadbackXml.
            CoupletTextLeft = LedText.ParseReadbackXml(node);
            CoupletTextRight = LedText.ParseReadbackXml(node);

            XmlNode curNode = node.FirstChild;

            if (curNode != null)
            {
                do
                {
                    string nodeName = curNode.Name;
                    string nodeText = curNode.InnerText;

                    switch (nodeName)
                    {
                        case "Enabled":
                            CoupletTextEnabled = Convert.ToBoolean(int.Parse(nodeText));
                            break;
                        case "Text":
                            // Reads the Left and Right children of the Text element. Any other
                            // child is skipped, and a missing child leaves that side's parsed
                            // string in place.
                            XmlNode colorNode = curNode.FirstChild;

                            if (colorNode != null)
                            {
                                do
                                {
                                    string colorNodeName = colorNode.Name;
                                    string colorNodeText = colorNode.InnerText;

                                    switch (colorNodeName)
                                    {
                                        case "Left":
                                            CoupletTextLeft.Text = colorNodeText;
                                            break;
                                        case "Right":
                                            CoupletTextRight.Text = colorNodeText;
                                            break;
                                        default:
                                            break;
                                    }
                                    colorNode = colorNode.NextSibling;
                                }
                                while (colorNode != null);
                            }
                            break;
                        default:
                            break;
                    }
                    curNode = curNode.NextSibling;
                }
                while (curNode != null);
            }
        }

        /// <summary>
        /// 解析回读显示节点的刻度Xml
        /// </summary>
        /// <param name="node">节点</param>
        public void ParseReadbackScaleXml(XmlNode node)
        {
            // Reads the Scale block: Style directly, then Delta and Color from inside the TSNT,
            // Hour and Minute groups, with each group's children in any order. Missing entries
            // leave the current values unchanged.
            XmlNode curNode = node.FirstChild;

            if (curNode != null)
            {
                do
                {
                    string nodeName = curNode.Name;
                    string nodeText = curNode.InnerText;

                    switch (nodeName)
                    {
                        case "Style":
                            DialScaleStyle = (LedDialScaleStyle)int.Parse(nodeText);
                            break;
                        case "TSNT":
                            XmlNode tsntColorNode = curNode.FirstChild;

                            if (tsntColorNode != null)
                            {
                                do
                                {
                                    string tsntColorNodeName = tsntColorNode.Name;
                                    string tsntColorNodeText = tsntColorNode.InnerText;

                                    switch (tsntColorNodeName)
                                    {
                                        case "Delta":
                                            TSNTScaleDelta = int.Parse(tsntColorNodeText);
                                            break;
                                        case "Color":
                                            TSNTScaleColor = Color.FromArgb(int.Parse(tsntColorNodeText));
                                            break;
                                        default:
                                            break;
                                    }
                                    tsntColorNode = tsntColorNode.NextSibling;
                                }
                                while (tsntColorNode != null);
                            }
                            break;
                        case "Hour":
                            XmlNode hourColorNode = curNode.FirstChild;

                            if (hourColorNode != null)
                            {
                                do
                                {
                                    string hourColorNodeName = hourColorNode.Name;
                                    string hourColorNodeText = hourColorNode.InnerText;

                                    switch (hourColorNodeName)
                                    {
                                        case "Delta":
                                            HourScaleDelta = int.Parse(hourColorNodeText);
                                            break;
                                        case "Color":
                                            HourScaleColor = Color.FromArgb(int.Parse(hourColorNodeText));
                                            break;
                                        default:
                                            break;
                                    }
                                    hourColorNode = hourColorNode.NextSibling;
                                }
                                while (hourColorNode != null);
                            }
                            break;
                        case "Minute":
                            XmlNode minuteColorNode = curNode.FirstChild;

                            if (minuteColorNode != null)
                            {
                                do
                                {
                                    string minuteColorNodeName = minuteColorNode.Name;
                                    string minuteColorNodeText = minuteColorNode.InnerText;

                                    switch (minuteColorNodeName)
                                    {
                                        case "Delta":
                                            MinuteScaleDelta = int.Parse(minuteColorNodeText);
                                            break;
                                        case "Color":
                                            MinuteScaleColor = Color.FromArgb(int.Parse(minuteColorNodeText));
                                            break;
                                        default:
                                            break;
                                    }
                                    minuteColorNode = minuteColorNode.NextSibling;
                                }
                                while (minuteColorNode != null);
                            }
                            break;
                        default:
                            break;
                    }
                    curNode = curNode.NextSibling;
                }
                while (curNode != null);
            }
        }

        /// <summary>
        /// 画图
        /// </summary>
        /// <returns>位图</returns>
        public Bitmap Draw()
        {
            // The returned bitmap belongs to the caller, who must dispose it.
            Bitmap background = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(background);
            g.Clear(BackColor);

            int scaleWidth = background.Width;
            int scaleHeight = background.Height;

            // The scale is drawn on a square whose side is the shorter edge, centred on the
            // background. For example, a 200x120 element gives a 120x120 scale placed at (40, 0).
            if (scaleWidth > scaleHeight)
            {
                scaleWidth = scaleHeight;
            }
            else
            {
                scaleHeight = scaleWidth;
            }

            // DrawScale receives only the square size. It reads the style, colours and deltas from
            // this element.
            Bitmap scale = DrawScale(new Size(scaleWidth, scaleHeight));
            g.DrawImage(scale, new Point((background.Width - scaleWidth) / 2, (background.Height - scaleHeight) / 2));

            // The text layers are drawn after the scale so they overlay it. They measure against
            // the full background, not against the square.
            DrawFixedText(background);
            DrawCornersText(background);
            DrawCoupletText(background);

            scale.Dispose();
            g.Dispose();
            scale = null;
            g = null;

            return background;
        }

        /// <summary>
        /// 画刻度
        /// </summary>
        /// <param name="size">大小</param>
        /// <returns>刻度位图</returns>
        private Bitmap DrawScale(Size size)
        {
            Bitmap scale = new Bitmap(size.Width, size.Height);
            Graphics g = Graphics.FromImage(scale);
            g.Clear(BackColor);
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            // Mark sizes scale with the square's side, using integer division before the deltas
            // are added. With side 120, hour and 3/6/9/12 marks are 120 / 15 = 8 and minute marks
            // are 120 / 40 = 3.
            int hourWidth = scale.Width / 15 + HourScaleDelta;

            if (hourWidth < 0)
            {
                hourWidth = 0;
            }

            int minuteWidth = scale.Width / 40 + MinuteScaleDelta;

            if (minuteWidth < 0)
            {
                minuteWidth = 0;
            }

            int tsntWidth = scale.Width / 15 + TSNTScaleDelta;

            if (tsntWidth < 0)
            {
                tsntWidth = 0;
            }

            // Marks are centred on a circle around the middle whose radius is half the side less
            // half the 3/6/9/12 mark size, so those marks reach the edge. With side 120 and
            // tsntWidth 8, the centre is (60, 60) and the radius is 56, so a mark spans 112 to
            // 120.
            int x = scale.Width / 2;
            int y = scale.Height / 2;
            int tempY = y - tsntWidth / 2;
            int tempX = x - tsntWidth / 2;

            Brush tsntBrush = new SolidBrush(TSNTScaleColor);
            Brush hourBrush = new SolidBrush(HourScaleColor);
            Brush minuteBrush = new SolidBrush(MinuteScaleColor);

            // Angles are in radians: one hour step is 30 degrees and one minute step is 6 degrees.
            double hourDegree = Math.PI / 6;
            double minuteDegree = Math.PI / 30;

            for (int i = 0; i < 12; i++)
            {
                Brush curBrush = tsntBrush;
                // Subtracting 15 turns a clock position into a screen angle measured from the +x
                // axis in y-down coordinates, running clockwise. i = 11 (12 o'clock) gives -3 *
                // pi/6 = -pi/2, straight up. i = 2 (3 o'clock) gives -12 * pi/6 = -2 * pi, to the
                // right.
                double angle = (i + 1 - 15) * hourDegree;
                int tempX2 = (int)(tempX * Math.Cos(angle));
                int tempY2 = (int)(tempY * Math.Sin(angle));
                Rectangle rect = new Rectangle();
                Point point = new Point(x + tempX2, y + tempY2);
                string str = (i + 1).ToString();
                Color foreColor = TSNTScaleColor;
                // The numeral font starts from a default LedFont, and its size is then adjusted by
                // the hour delta or the 3/6/9/12 delta.
                LedFont font = new LedFont();

                if (DialScaleStyle == LedDialScaleStyle.Roman_Numerals)
                {
                    // RomanNumerals is indexed by i, so entry 0 serves 1 o'clock and entry 11
                    // serves 12 o'clock.
                    str = LedCommonConst.RomanNumerals[i];
                }

                // Hours 3, 6, 9 and 12 keep the TSNT colour, size delta and mark size. The other
                // eight hours use the Hour settings.
                if ((i + 1) % 3 != 0)
                {
                    font.Size += HourScaleDelta;
                    foreColor = HourScaleColor;
                }
                else
                {
                    font.Size += TSNTScaleDelta;
                }

                // The numeral is rendered through LedGraphics and centred on the ring point by
                // half its width and height. It is built for every style, but it is drawn only in
                // the final else branch.
                Bitmap text = LedGraphics.GetImageNoMargin(LedGraphics.GetStringToBitmap(str, font.GetFont(), foreColor), BackColor);
                point.X -= text.Width / 2;
                point.Y -= text.Height / 2;

                // The right and bottom overflow checks come first and pull the numeral back inside
                // the square. Left or top overflow moves it to zero.
                if (point.X + text.Width > scale.Width)
                {
                    point.X = scale.Width - text.Width;
                }
                else if (point.X < 0)
                {
                    point.X = 0;
                }

                if (point.Y + text.Height > scale.Height)
                {
                    point.Y = scale.Height - text.Height;
                }
                else if (point.Y < 0)
                {
                    point.Y = 0;
                }

                if ((i + 1) % 3 == 0)
                {
                    Point tempPoint = new Point(x + tempX2 - tsntWidth / 2, y + tempY2 - tsntWidth / 2);
                    rect = new Rectangle(tempPoint, new Size(tsntWidth, tsntWidth));
                }
                else
                {
                    Point tempPoint = new Point(x + tempX2 - hourWidth / 2, y + tempY2 - hourWidth / 2);
                    rect = new Rectangle(tempPoint, new Size(hourWidth, hourWidth));
                    curBrush = hourBrush;
                }

                // A mark that ends past the bottom or right edge is moved back by exactly one
                // pixel. The top and left edges are not checked.
                if (rect.Bottom > scale.Height)
                {
                    rect.Y -= 1;
                }

                if (rect.Right > scale.Width)
                {
                    rect.X -= 1;
                }

                if (DialScaleStyle == LedDialScaleStyle.Circle)
                {
                    g.FillEllipse(curBrush, rect);
                }
                else if (DialScaleStyle == LedDialScaleStyle.Square)
                {
                    g.FillRectangle(curBrush, rect);
                }
                else
                {
                    // Any style other than Circle and Square draws the numeral text at its clamped
                    // point: Arabic digits by default, Roman strings for Roman_Numerals.
                    g.DrawImage(text, point);
                }
                text.Dispose();
            }

            // Every fifth index is an hour position and is skipped, leaving 48 minute marks. i = 0
            // gives -15 * pi/30 = -pi/2, the top. Each mark is shifted by half its size so it is
            // centred on the ring point.
            for (int i = 0; i < 60; i++)
            {
                if (i % 5 != 0)
                {
                    double angle = (i - 15) * minuteDegree;
                    int tempX2 = (int)(tempX * Math.Cos(angle));
                    int tempY2 = (int)(tempY * Math.Sin(angle));

                    tempX2 -= minuteWidth / 2;
                    tempY2 -= minuteWidth / 2;

                    Point point = new Point(x + tempX2, y + tempY2);

                    if (DialScaleStyle == LedDialScaleStyle.Circle)
                    {
                        g.FillEllipse(minuteBrush, new Rectangle(point, new Size(minuteWidth, minuteWidth)));
                    }
                    else
                    {
                        g.FillRectangle(minuteBrush, new Rectangle(point, new Size(minuteWidth, minuteWidth)));
                    }
                }
            }

            // Brushes and the Graphics are released here. Draw disposes the returned bitmap after
            // copying it onto the background.
            tsntBrush.Dispose();
            hourBrush.Dispose();
            minuteBrush.Dispose();
            g.Dispose();
            return scale;
        }

        /// <summary>
        /// 绘制居中文本
        /// </summary>
        /// <param name="bmp">位图</param>
        private void DrawFixedText(Bitmap bmp)
        {
            // Nothing is drawn when the flag is off or the text is empty.
            if (FixedTextEnabled && !string.IsNullOrEmpty(FixedText.Text))
            {
                Graphics g = Graphics.FromImage(bmp);
                Bitmap text = LedGraphics.GetImageNoMargin(LedGraphics.GetStringToBitmap(FixedText.Text, FixedText.Font.GetFont(), FixedText.ForeColor), BackColor);

                // The default position centres the text horizontally and vertically within the
                // upper half of the bitmap. With a 200x120 bitmap and 40x20 text, x = 80 and y =
                // (60 - 20) / 2 = 20.
                int x = (bmp.Width - text.Width) / 2;
                int y = (bmp.Height / 2 - text.Height) / 2;

                // Offsets are clamped and written back into FixedText, so drawing also changes the
                // model. The range is [-x, x] horizontally and [-y, y + Height/2] vertically. The
                // upper vertical end puts the text's bottom at or just above the bitmap's bottom
                // edge. With the numbers above, the vertical range is [-20, 80], and 80 places the
                // text from 100 to 120.
                if (FixedText.HorizontalOffset < x * -1)
                {
                    FixedText.HorizontalOffset = x * -1;
                }
                else if (FixedText.HorizontalOffset > x)
                {
                    FixedText.HorizontalOffset = x;
                }

                if (FixedText.VerticalOffset < y * -1)
                {
                    FixedText.VerticalOffset = y * -1;
                }
                else if (FixedText.VerticalOffset > y + bmp.Height / 2)
                {
                    FixedText.VerticalOffset = y + bmp.Height / 2;
                }

                g.DrawImage(text, new Point(x + FixedText.HorizontalOffset, y + FixedText.VerticalOffset));
                text.Dispose();
                g.Dispose();
                text = null;
                g = null;
            }
        }

        /// <summary>
        /// 绘制四角文本
        /// </summary>
        /// <param name="bmp">位图</param>
        private void DrawCornersText(Bitmap bmp)
        {
            if (CornersTextEnabled && !string.IsNullOrEmpty(CornersText.Text))
            {
                // Empty parts are dropped before counting, so "a,,b,c,d" still gives four parts.
                // Any other count draws nothing.
                string[] cornersTexts = CornersText.Text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                if (cornersTexts.Length == 4)
                {
                    Graphics g = Graphics.FromImage(bmp);

                    // Negative offsets are clamped to zero and saved back into CornersText. The
                    // offsets act as insets from each edge, so a negative value cannot push text
                    // past its edge.
                    if (CornersText.VerticalOffset < 0)
                    {
                        CornersText.VerticalOffset = 0;
                    }

                    if (CornersText.HorizontalOffset < 0)
                    {
                        CornersText.HorizontalOffset = 0;
                    }

                    // The part order fixes the placement: [0] top-left, [1] bottom-left, [2]
                    // top-right, [3] bottom-right. The right and bottom parts are aligned by their
                    // own rendered width and height.
                    Bitmap text = LedGraphics.GetImageNoMargin(LedGraphics.GetStringToBitmap(cornersTexts[0], CornersText.Font.GetFont(), CornersText.ForeColor), BackColor);
                    g.DrawImage(text, new Point(CornersText.HorizontalOffset, CornersText.VerticalOffset));

                    Bitmap text2 = LedGraphics.GetImageNoMargin(LedGraphics.GetStringToBitmap(cornersTexts[1], CornersText.Font.GetFont(), CornersText.ForeColor), BackColor);
                    g.DrawImage(text2, new Point(CornersText.HorizontalOffset, bmp.Height - text2.Height - CornersText.VerticalOffset));

                    Bitmap text3 = LedGraphics.GetImageNoMargin(LedGraphics.GetStringToBitmap(cornersTexts[2], CornersText.Font.GetFont(), CornersText.ForeColor), BackColor);
                    g.DrawImage(text3, new Point(bmp.Width - text3.Width - CornersText.HorizontalOffset, CornersText.VerticalOffset));

                    Bitmap text4 = LedGraphics.GetImageNoMargin(LedGraphics.GetStringToBitmap(cornersTexts[3], CornersText.Font.GetFont(), CornersText.ForeColor), BackColor);
                    g.DrawImage(text4, new Point(bmp.Width - text4.Width - CornersText.HorizontalOffset, bmp.Height - text4.Height - CornersText.VerticalOffset));

                    text.Dispose();
                    text2.Dispose();
                    text3.Dispose();
                    text4.Dispose();
                    g.Dispose();
                    text = null;
                    text2 = null;
                    text3 = null;
                    text4 = null;
                    g = null;
                }
            }
        }

        /// <summary>
        /// 绘制对联文本
        /// </summary>
        /// <param name="bmp">位图</param>
        private void DrawCoupletText(Bitmap bmp)
        {
            // Each side is drawn as a vertical column with one character per row, starting at the
            // top plus VerticalOffset. HorizontalOffset is not used here.
            if (CoupletTextEnabled)
            {
                Graphics g = Graphics.FromImage(bmp);

                if (!string.IsNullOrEmpty(CoupletTextLeft.Text))
                {
                    string coupletText = CoupletTextLeft.Text;
                    int strLength = coupletText.Length;
                    int y = 0;

                    for (int i = 0; i < strLength; i++)
                    {
                        string str = coupletText.Substring(i, 1);
                        // The measured height, truncated to int, advances y for the next
                        // character. With a 16.7-pixel height, each row steps 16 pixels.
                        SizeF siz = g.MeasureString(str, CoupletTextLeft.Font.GetFont());

                        g.DrawString(
                            str,                                                    // 字符串
                            CoupletTextLeft.Font.GetFont(),                         // 字体
                            new SolidBrush(CoupletTextLeft.ForeColor),             // 颜色
                            new PointF(0, y + CoupletTextLeft.VerticalOffset));     // 坐标

                        y += (int)siz.Height;
                    }
                }

                if (!string.IsNullOrEmpty(CoupletTextRight.Text))
                {
                    string coupletText = CoupletTextRight.Text;
                    int strLength = coupletText.Length;
                    int y = 0;

                    for (int i = 0; i < strLength; i++)
                    {
                        string str = coupletText.Substring(i, 1);
                        // Right-side characters are right-aligned one by one, each placed at Width
                        // minus its own measured width. A column of mixed-width characters
                        // therefore has an uneven left edge.
                        SizeF siz = g.MeasureString(str, CoupletTextRight.Font.GetFont());

                        g.DrawString(
                            str,                                                    // 字符串
                            CoupletTextRight.Font.GetFont(),                        // 字体
                            new SolidBrush(CoupletTextRight.ForeColor),            // 颜色
                            new PointF(bmp.Width - siz.Width, y + CoupletTextRight.VerticalOffset));    // 坐标

                        y += (int)siz.Height;
                    }
                }

                g.Dispose();
                g = null;
            }
        }

        /// <summary>
        /// 转换成普通协议的数据
        /// </summary>
        /// <param name="edge">原型边框</param>
        /// <returns>数据的字节组</returns>
        public override byte[] ToBytes(LedEdge edge)
        {
            // DataFormat is set to Normal and then the base conversion runs. ToLBytes does the
            // same with Compression.
            DataFormat = LedElementDataFormat.Normal;

            return base.ToBytes(edge);
        }

        /// <summary>
        /// 转换成压缩协议的数据
        /// </summary>
        /// <param name="edge">原型边框</param>
        /// <returns>数据的字节组</returns>
        public override byte[] ToLBytes(LedEdge edge)
        {
            DataFormat = LedElementDataFormat.Compression;

            return base.ToLBytes(edge);
        }

        /// <summary>
        /// 转换数据位图集合中的数据字节
        /// </summary>
        /// <param name="bmpList">数据位图集合</param>
        /// <param name="colorMode">颜色模式</param>
        /// <param name="dataByColumn">数据按列转换</param>
        /// <param name="offset">偏移量</param>
        /// <param name="gray">灰度</param>
        /// <param name="isLSeries">该数据是L系列屏幕使用</param>
        /// <param name="locationXOffset">位置横坐标偏移量</param>
        /// <returns>数据字节组</returns>
        public override byte[] ToBmpDataBytes(Bitmap[] bmpList, LedColorMode colorMode, bool dataByColumn, int offset, int gray, bool isLSeries, int locationXOffset)
        {
            // Reset so that non-L output reports zero and L output reports the longest compressed
            // page.
            DataLengthOfPage = 0;

            byte[] result = null;
            byte[] srcData = base.ToBmpDataBytes(bmpList, colorMode, dataByColumn, offset, gray, isLSeries, locationXOffset);

            // For L series screens, the base data is treated as one equal-length page per base
            // colour. Each page is compressed on its own, and all pages are zero-padded to the
            // longest compressed length, so they sit at a fixed stride of DataLengthOfPage.
            if (isLSeries)
            {
                IList<byte> resultList = new List<byte>();

                if (srcData != null && srcData.Length > 0)
                {
                    int colorCount = LedColorConst.GetBaseColorList(colorMode).Count;     // 颜色路数

                    // This is integer division, so any bytes left over when the length is not a
                    // multiple of the colour count are not copied into a page. For example, 300
                    // bytes with 3 colours gives three 100-byte pages.
                    int byteCountOfOnePage = srcData.Length / colorCount;                 // 每页的字节数
                    IList<byte[]> bytesList = new List<byte[]>();                         // 每页的字节数组

                    for (int i = 0; i < colorCount; i++)
                    {
                        byte[] pageData = new byte[byteCountOfOnePage];                  // 一页的数据是分开的，需要重组

                        Array.Copy(srcData, i * byteCountOfOnePage, pageData, 0, byteCountOfOnePage);

                        byte[] orderByte = LedCommon.DataCompression(pageData);          // 只压缩当前页的数据

                        bytesList.Add(orderByte);

                        // Tracks the longest compressed page. With pages compressing to 40, 55 and
                        // 30 bytes, it ends at 55.
                        if (DataLengthOfPage < orderByte.Length)
                        {
                            DataLengthOfPage = orderByte.Length;
                        }

                        Array.Clear(pageData, 0, pageData.Length);
                        pageData = null;
                    }

                    for (int i = 0; i < bytesList.Count; i++)
                    {
                        byte[] orderByte = bytesList[i];

                        if (orderByte != null)
                        {
                            // Each page is written at DataLengthOfPage bytes, with short pages
                            // zero-filled. With 40, 55 and 30, the result is 165 bytes and page k
                            // starts at k * 55.
                            for (int j = 0; j < DataLengthOfPage; j++)
                            {
                                if (j < orderByte.Length)
                                {
                                    resultList.Add(orderByte[j]);
                                }
                                else
                                {
                                    resultList.Add(0);
                                }
                            }

                            Array.Clear(orderByte, 0, orderByte.Length);
                            orderByte = null;
                        }
                    }
                    bytesList.Clear();
                    bytesList = null;

                    Array.Clear(srcData, 0, srcData.Length);
                    srcData = null;
                }

                // When the base returns null or no bytes, the result is an empty array and
                // DataLengthOfPage stays zero.
                result = new byte[resultList.Count];
                resultList.CopyTo(result, 0);

                resultList.Clear();
                resultList = null;
            }
            else
            {
                // Other screens get the base data unchanged.
                result = srcData;
            }
            return result;
        }
    }
}
