/*
 * Builds the background layer of a lunar calendar display from the current date and the per-part
 * settings: a caption, an era-and-zodiac block, a date block and a solar-term block. Draw calls
 * the four private builders and lays the resulting blocks out either on one line or stacked on
 * several lines under the requested alignment. It returns the canvas and nine rectangles. Each
 * builder sizes its rectangles in coordinates local to its block, and Draw then shifts them to
 * canvas coordinates. The caption's settings round-trip through ToSettingXml and ParseSettingXml,
 * and each LedLunarElementProperty carries one part's colour and on/off flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using LedModel.Foundation;
using LedModel.Enum;
using LedModel.Const;

namespace LedModel.Element.Lunar
{
    /// <summary>
    /// 农历背景
    /// </summary>
    public class LedLunarBackground : LedElement
    {
        /// <summary>
        /// The caption starts hidden and empty, with a 2-pixel spacing between blocks. ToSettingXml
        /// writes neither Gap nor the coordinate mode set here.
        /// </summary>
        public LedLunarBackground()
            : base()
        {
            DataType = LedElementDataType.Lunar_Background;
            DataCoordinateMode = LedElementDataCoordinateMode.Aligned;
            Text = String.Empty;
            TextEnabled = false;
            Gap = 2;
        }

        /// <summary>
        /// Caption string rendered by DrawText, and only while TextEnabled is true; it is stored
        /// escaped in the setting XML.
        /// </summary>
        public String Text
        {
            get;
            set;
        }

        public Boolean TextEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Pixel spacing between adjacent non-empty blocks in the single-line layout; the multiline
        /// layout ignores it. It is set only by the constructor and Copy.
        /// </summary>
        private Int32 Gap
        {
            get;
            set;
        }

        /// <summary>
        /// The element passed in must be a LedLunarBackground; otherwise the as-cast leaves e null
        /// and reading its members throws. Gap is copied even though it is not serialized.
        /// </summary>
        public override void Copy(LedElement element)
        {
            base.Copy(element);
            LedLunarBackground e = element as LedLunarBackground;
            this.Text = e.Text;
            this.TextEnabled = e.TextEnabled;
            this.Gap = e.Gap;
        }

        /// <summary>
        /// The base class is disposed first; afterwards the caption is dropped.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (Text != null)
            {
                Text = null;
            }
        }

        /// <summary>
        /// 生成元素设置部分XML
        /// </summary>
        protected override String ToSettingXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<Setting>");
            // The flag is written as 0 or 1 so that ParseSettingXml can read it back with
            // Int32.Parse.
            sb.AppendLine("<TextEnabled>" + Convert.ToInt32(TextEnabled) + "</TextEnabled>");
            sb.AppendLine("<Text>" + LedCommon.CharacterEscape(Text) + "</Text>");
            sb.AppendLine("</Setting>");
            return sb.ToString();
        }

        /// <summary>
        /// 解析XML文档表示的元素设置部分并赋值给本地成员
        /// </summary>
        protected override void ParseSettingXml(System.Xml.XmlNode node)
        {
            // Walks the direct children of the Setting node. Names other than TextEnabled and Text
            // are ignored, and a missing child leaves the current value unchanged.
            System.Xml.XmlNode sub = node.FirstChild;
            while (sub != null)
            {
                String name = sub.Name;
                String value = sub.InnerText;
                switch (name)
                {
                    case "TextEnabled":
                        // Any nonzero integer reads as true. Text that is not an integer makes
                        // Int32.Parse throw.
                        TextEnabled = Convert.ToBoolean(Int32.Parse(value));
                        break;
                    case "Text":
                        Text = LedCommon.CharacterUnescape(value);
                        break;
                }
                System.Xml.XmlNode nextsub = sub.NextSibling;
                sub = nextsub;
            }
        }

        /// <summary>
        /// 获取位图
        /// </summary>
        /// <param name="lineStyle">行样式</param>
        /// <param name="font">字体</param>
        /// <param name="textAlign">文本对齐方式</param>
        /// <param name="elementProperties">元素属性列表</param>
        /// <param name="elementsFrame">元素相对于背景的矩形</param>
        /// <param name="width">各元素宽度累计</param>
        /// <returns>生成的位图</returns>
        public Bitmap Draw(LedLunarLineStyle lineStyle, Font font, LedTextAlign textAlign, List<LedLunarElementProperty> elementProperties, ref List<Rectangle> elementsFrame, ref Int32 width)
        {
            // Sizes the canvas from the element's Width and Height and fills it with BackColor.
            // The blocks are positioned on it, and their rectangles are moved from block-local to
            // canvas coordinates.
            Bitmap bmp = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(BackColor);
            // The width parameter is overwritten: it ends as the total line width in single-line
            // mode or the widest block in multiline mode, and it stays 0 when fewer than six
            // properties are passed.
            width = 0;
            elementsFrame = new List<Rectangle>();
            Rectangle rectChineseEra = new Rectangle();
            Rectangle rectZodiac = new Rectangle();
            Rectangle rectMonth = new Rectangle();
            Rectangle rectMonthLeap = new Rectangle();
            Rectangle rectMonthSize = new Rectangle();
            Rectangle rectDay = new Rectangle();
            Rectangle rectSolarTerm = new Rectangle();
            Rectangle rectSolarTermDay = new Rectangle();
            Rectangle rectSolarTermDescription = new Rectangle();
            // Exactly six properties are expected, in the order era, zodiac, month, month size,
            // day, solar term. With any other count, nothing is laid out and all nine rectangles
            // stay empty.
            if (elementProperties.Count == 6)
            {
                LedLunarElementProperty chineseEraProperty = elementProperties[0];
                LedLunarElementProperty zodiacProperty = elementProperties[1];
                LedLunarElementProperty monthProperty = elementProperties[2];
                LedLunarElementProperty monthSizeProperty = elementProperties[3];
                LedLunarElementProperty dayProperty = elementProperties[4];
                LedLunarElementProperty solarTermProperty = elementProperties[5];
                // Each builder returns null when its part is disabled or measures empty, and a
                // null block contributes a zero size below.
                Bitmap bmpText = DrawText(font);
                Bitmap bmpChineseEraZodiac = DrawChineseEraZodiac(font, chineseEraProperty, zodiacProperty, ref rectChineseEra, ref rectZodiac);
                Bitmap bmpDate = DrawDate(font, monthProperty, monthSizeProperty, dayProperty, ref rectMonth, ref rectMonthLeap, ref rectMonthSize, ref rectDay);
                Bitmap bmpSolarTerm = DrawSolarTerm(font, solarTermProperty, ref rectSolarTerm, ref rectSolarTermDay, ref rectSolarTermDescription);
                Size sizeText = new Size(0, 0);
                Size sizeChineseEraZodiac = new Size(0, 0);
                Size sizeDate = new Size(0, 0);
                Size sizeSolarTerm = new Size(0, 0);
                Int32 lineCount = 0;
                Int32 offsetX = 0;
                Int32 offsetY = 0;
                Int32 tempX = 0;
                Int32 tempY = 0;
                if (bmpText != null)
                {
                    sizeText = bmpText.Size;
                }
                if (bmpChineseEraZodiac != null)
                {
                    sizeChineseEraZodiac = bmpChineseEraZodiac.Size;
                }
                if (bmpDate != null)
                {
                    sizeDate = bmpDate.Size;
                }
                if (bmpSolarTerm != null)
                {
                    sizeSolarTerm = bmpSolarTerm.Size;
                }
                if (lineStyle == LedLunarLineStyle.Single)
                {
                    // The total width is the sum of the block widths plus one Gap between each
                    // pair of non-empty blocks. For example, with widths 40, 60, 0 and 50 and Gap
                    // 2, the result is 150 + (3 - 1) * 2 = 154.
                    width = (sizeText.Width + sizeChineseEraZodiac.Width + sizeDate.Width + sizeSolarTerm.Width) + ((sizeText.Width > 0 ? 1 : 0) + (sizeChineseEraZodiac.Width > 0 ? 1 : 0) + (sizeDate.Width > 0 ? 1 : 0) + (sizeSolarTerm.Width > 0 ? 1 : 0) - 1) * Gap;
                    // With all four blocks empty, the formula yields (0 - 1) * Gap, which is -2
                    // for the default Gap, so it is clamped to 0.
                    if (width < 0)
                    {
                        width = 0;
                    }
                    // Left alignment keeps offsetX at 0. On a 200-pixel canvas, a 154-pixel line
                    // starts at 23 when centred and at 46 when right-aligned.
                    if (textAlign == LedTextAlign.Center)
                    {
                        offsetX = (bmp.Width - width) / 2;
                    }
                    else if (textAlign == LedTextAlign.Right)
                    {
                        offsetX = bmp.Width - width;
                    }
                    if (bmpText != null)
                    {
                        g.DrawImage(bmpText, new Point(offsetX, (bmp.Height - bmpText.Height) / 2));
                    }
                    if (bmpChineseEraZodiac != null)
                    {
                        // Each block's x position is offsetX plus the width and Gap of every
                        // earlier non-empty block. Each block is also centred vertically on the
                        // canvas.
                        tempX = offsetX + (sizeText.Width > 0 ? sizeText.Width + Gap : 0);
                        tempY = (bmp.Height - bmpChineseEraZodiac.Height) / 2;
                        g.DrawImage(bmpChineseEraZodiac, new Point(tempX, tempY));
                        // The builder placed these rectangles relative to its own block, so the
                        // block's x is added. The y is replaced by the block's top, because the
                        // builders use 0 there.
                        rectChineseEra.Location = new Point(rectChineseEra.X + tempX, tempY);
                        rectZodiac.Location = new Point(rectZodiac.X + tempX, tempY);
                    }
                    if (bmpDate != null)
                    {
                        // The date block follows the caption and the era/zodiac block. Only its
                        // four rectangles are relocated here.
                        tempX = offsetX + (sizeText.Width > 0 ? sizeText.Width + Gap : 0) + (sizeChineseEraZodiac.Width > 0 ? sizeChineseEraZodiac.Width + Gap : 0);
                        tempY = (bmp.Height - bmpDate.Height) / 2;
                        rectMonth.Location = new Point(rectMonth.X + tempX, tempY);
                        rectMonthLeap.Location = new Point(rectMonthLeap.X + tempX, tempY);
                        rectMonthSize.Location = new Point(rectMonthSize.X + tempX, tempY);
                        rectDay.Location = new Point(rectDay.X + tempX, tempY);
                    }
                    if (bmpSolarTerm != null)
                    {
                        // The solar-term block comes last, after every earlier non-empty block and
                        // its Gap.
                        tempX = offsetX + (sizeText.Width > 0 ? sizeText.Width + Gap : 0) + (sizeChineseEraZodiac.Width > 0 ? sizeChineseEraZodiac.Width + Gap : 0) + (sizeDate.Width > 0 ? sizeDate.Width + Gap : 0);
                        tempY = (bmp.Height - bmpSolarTerm.Height) / 2;
                        rectSolarTerm.Location = new Point(rectSolarTerm.X + tempX, tempY);
                        rectSolarTermDescription.Location = new Point(rectSolarTermDescription.X + tempX, tempY);
                        rectSolarTermDay.Location = new Point(rectSolarTermDay.X + tempX, tempY);
                    }
                }
                else if (lineStyle == LedLunarLineStyle.Multiline)
                {
                    // One line is counted for each block with a nonzero width. This count selects
                    // the vertical rule for each block below.
                    if (sizeText.Width > 0)
                    {
                        lineCount++;
                    }
                    if (sizeChineseEraZodiac.Width > 0)
                    {
                        lineCount++;
                    }
                    if (sizeDate.Width > 0)
                    {
                        lineCount++;
                    }
                    if (sizeSolarTerm.Width > 0)
                    {
                        lineCount++;
                    }
                    // In the stacked layout, the reported width is the widest single block rather
                    // than a sum.
                    width = sizeText.Width;
                    if (sizeChineseEraZodiac.Width > width)
                    {
                        width = sizeChineseEraZodiac.Width;
                    }
                    if (sizeDate.Width > width)
                    {
                        width = sizeDate.Width;
                    }
                    if (sizeSolarTerm.Width > width)
                    {
                        width = sizeSolarTerm.Width;
                    }
                    if (bmpText != null)
                    {
                        if (textAlign == LedTextAlign.Center)
                        {
                            offsetX = (bmp.Width - bmpText.Width) / 2;
                        }
                        else if (textAlign == LedTextAlign.Right)
                        {
                            offsetX = bmp.Width - bmpText.Width;
                        }
                        // The caption is pinned to the top when it shares the canvas with other
                        // lines. When it is the only line, it is centred vertically.
                        offsetY = lineCount > 1 ? 0 : (bmp.Height - bmpText.Height) / 2;
                        g.DrawImage(bmpText, new Point(offsetX, offsetY));
                    }
                    if (bmpSolarTerm != null)
                    {
                        if (textAlign == LedTextAlign.Center)
                        {
                            offsetX = (bmp.Width - bmpSolarTerm.Width) / 2;
                        }
                        else if (textAlign == LedTextAlign.Right)
                        {
                            offsetX = bmp.Width - bmpSolarTerm.Width;
                        }
                        // The divisor 1 pins the solar term to the bottom edge when there is more
                        // than one line. The divisor 2 centres it when it is the only line.
                        offsetY = (bmp.Height - bmpSolarTerm.Height) / (lineCount > 1 ? 1 : 2);
                        rectSolarTerm.Location = new Point(rectSolarTerm.X + offsetX, offsetY);
                        rectSolarTermDescription.Location = new Point(rectSolarTermDescription.X + offsetX, offsetY);
                        rectSolarTermDay.Location = new Point(rectSolarTermDay.X + offsetX, offsetY);
                    }
                    if (bmpChineseEraZodiac != null)
                    {
                        if (textAlign == LedTextAlign.Center)
                        {
                            offsetX = (bmp.Width - bmpChineseEraZodiac.Width) / 2;
                        }
                        else if (textAlign == LedTextAlign.Right)
                        {
                            offsetX = bmp.Width - bmpChineseEraZodiac.Width;
                        }
                        // The era/zodiac block sits below the caption. With two lines, it is
                        // bottom-aligned if a caption exists and top-aligned otherwise. With three
                        // lines, it follows a caption with equal spacing, or sits at the top if
                        // there is no caption. With four lines, the space is split into three
                        // equal gaps.
                        if (lineCount == 2)
                        {
                            offsetY = bmpText != null ? bmp.Height - bmpChineseEraZodiac.Height : 0;
                        }
                        else if (lineCount == 3)
                        {
                            // Example: canvas 64, with caption, era/zodiac and solar term each 16
                            // high and no date: (64 - 48) / 2 + 16 = 24, which leaves an 8-pixel
                            // gap on each side.
                            offsetY = bmpText != null ? (bmp.Height - bmpChineseEraZodiac.Height - sizeText.Height - sizeSolarTerm.Height - sizeDate.Height) / 2 + sizeText.Height : 0;
                        }
                        else if (lineCount == 4)
                        {
                            // Example: canvas 64 with four blocks each 12 high: (64 - 48) / 3 + 12
                            // = 5 + 12 = 17.
                            offsetY = (bmp.Height - bmpChineseEraZodiac.Height - sizeText.Height - sizeSolarTerm.Height - sizeDate.Height) / 3 + sizeText.Height;
                        }
                        else
                        {
                            offsetY = (bmp.Height - bmpChineseEraZodiac.Height) / 2;
                        }
                        g.DrawImage(bmpChineseEraZodiac, new Point(offsetX, offsetY));
                        rectChineseEra.Location = new Point(rectChineseEra.X + offsetX, offsetY);
                        rectZodiac.Location = new Point(rectZodiac.X + offsetX, offsetY);
                    }
                    if (bmpDate != null)
                    {
                        if (textAlign == LedTextAlign.Center)
                        {
                            offsetX = (bmp.Width - bmpDate.Width) / 2;
                        }
                        else if (textAlign == LedTextAlign.Right)
                        {
                            offsetX = bmp.Width - bmpDate.Width;
                        }
                        if (lineCount == 2)
                        {
                            // With two lines, the date is bottom-aligned using the era/zodiac
                            // block's height, or the caption's height when there is no era/zodiac
                            // block. If neither exists, the date goes to the top.
                            offsetY = bmpText != null || bmpChineseEraZodiac != null ? bmp.Height - (bmpChineseEraZodiac != null ? bmpChineseEraZodiac.Height : bmpText.Height) : 0;
                        }
                        else if (lineCount == 3)
                        {
                            // With three lines including both the caption and the era/zodiac
                            // block, the date takes the bottom position. Otherwise it sits in the
                            // middle of the equally spaced stack, just above the solar term.
                            offsetY = bmpText != null && bmpChineseEraZodiac != null ? bmp.Height - bmpChineseEraZodiac.Height : bmp.Height - (bmp.Height - sizeText.Height - sizeChineseEraZodiac.Height - sizeSolarTerm.Height - sizeDate.Height) / 2 - sizeSolarTerm.Height - sizeDate.Height;
                        }
                        else if (lineCount == 4)
                        {
                            // Same three-gap layout as the era/zodiac block. With four blocks 12
                            // high on a 64-pixel canvas: 64 - 5 - 12 - 12 = 35, between the era at
                            // 17 and the solar term at 52.
                            offsetY = bmp.Height - (bmp.Height - bmpDate.Height - sizeText.Height - sizeChineseEraZodiac.Height - sizeSolarTerm.Height) / 3 - sizeSolarTerm.Height - bmpDate.Height;
                        }
                        else
                        {
                            offsetY = (bmp.Height - bmpDate.Height) / 2;
                        }
                        rectMonth.Location = new Point(rectMonth.X + offsetX, offsetY);
                        rectMonthLeap.Location = new Point(rectMonthLeap.X + offsetX, offsetY);
                        rectMonthSize.Location = new Point(rectMonthSize.X + offsetX, offsetY);
                        rectDay.Location = new Point(rectDay.X + offsetX, offsetY);
                    }
                }
            }
            // The list always holds nine rectangles in this fixed order, with empty rectangles for
            // any part that was not laid out, so callers can read them by position.
            elementsFrame.Add(rectChineseEra);
            elementsFrame.Add(rectZodiac);
            elementsFrame.Add(rectMonth);
            elementsFrame.Add(rectMonthLeap);
            elementsFrame.Add(rectMonthSize);
            elementsFrame.Add(rectDay);
            elementsFrame.Add(rectSolarTerm);
            elementsFrame.Add(rectSolarTermDay);
            elementsFrame.Add(rectSolarTermDescription);
            // Only the Graphics object is released here; the returned bitmap is not disposed in
            // this method.
            g.Dispose();
            return bmp;
        }

        /// <summary>
        /// 获取位图
        /// </summary>
        /// <returns>生成的位图</returns>
        private Bitmap DrawText(Font font)
        {
            // Returns null when the caption is disabled, and Draw treats null as a zero-size
            // block.
            Bitmap bmp = null;
            if (TextEnabled)
            {
                bmp = LedGraphics.GetStringToBitmap(Text, font, ForeColor);
            }
            return bmp;
        }

        /// <summary>
        /// 获取位图
        /// </summary>
        /// <returns>生成的位图</returns>
        private Bitmap DrawChineseEraZodiac(Font font, LedLunarElementProperty chineseEraProperty, LedLunarElementProperty zodiacProperty, ref Rectangle chineseEraFrame, ref Rectangle zodiacFrame)
        {
            Bitmap bmp = null;
            // The current date is read here, not passed in, so the block reflects the moment Draw
            // is called.
            DateTime dt = DateTime.Now;
            Point chineseEraPosition = new Point(0, 0);
            Point zodiacPosition = new Point(0, 0);
            Bitmap bmpChineseEra = null;
            Bitmap bmpZodiac = null;
            Int32 width = 0;
            Int32 height = 0;
            if (chineseEraProperty.Enabled)
            {
                // The era rectangle starts at the block's left edge.
                chineseEraFrame.Location = new Point(width, 0);
                String celestialStem = LedCommonConst.CelestialStems[LedCommon.GetCelestialStem(dt) - 1];
                String terrestrialBranch = LedCommonConst.TerrestrialBranches[LedCommon.GetTerrestrialBranch(dt) - 1];
                String era = celestialStem + terrestrialBranch;
                Bitmap bmpYear = LedGraphics.GetStringToBitmap(era, font, chineseEraProperty.ForeColor);
                width += bmpYear.Width;
                height = bmpYear.Height;
                // The rectangle is half as wide as the combined stem-and-branch bitmap.
                chineseEraFrame.Size = new Size(bmpYear.Width / 2, bmpYear.Height);
                // The era text itself is only measured here; the only part of this half that gets
                // drawn is the year symbol placed after it.
                bmpYear.Dispose();
                bmpYear = null;
                String symbolYear = "年";
                if (!String.IsNullOrEmpty(symbolYear))
                {
                    // The year symbol starts after the full era width. For example, with a
                    // 32-pixel era and a 16-pixel symbol, the symbol is at x 32 and the width
                    // grows to 48.
                    bmpChineseEra = LedGraphics.GetStringToBitmap(symbolYear, font, chineseEraProperty.ForeColor);
                    chineseEraPosition.X = width;
                    width += bmpChineseEra.Width;
                }
            }
            if (zodiacProperty.Enabled)
            {
                // The zodiac rectangle starts at the width accumulated so far, so it is already
                // relative to the combined block.
                zodiacFrame.Location = new Point(width, 0);
                // The zodiac name is indexed by the same 1-based terrestrial branch position used
                // for the era.
                String terrestrialBranch = LedCommonConst.Zodiacs[LedCommon.GetTerrestrialBranch(dt) - 1];
                Bitmap bmpYear = LedGraphics.GetStringToBitmap(terrestrialBranch, font, zodiacProperty.ForeColor);
                height = bmpYear.Height;
                zodiacFrame.Size = new Size(bmpYear.Width, bmpYear.Height);
                bmpYear.Dispose();
                bmpYear = null;
                Point zodiacZodiacPosition = new Point(0, 0);
                Point zodiacSymbolPosition = new Point(0, 0);
                Point zodiacSymbol2Position = new Point(0, 0);
                Bitmap bmpZodiacZodiac = null;
                Bitmap bmpZodiacSymbol = null;
                Bitmap bmpZodiacSymbol2 = null;
                Int32 zodiacWidth = 0;
                String symbolYear = "年";
                String[] symbolZodiacs = LedCommonConst.LunarZodiacSymbols;
                // An optional prefix from LunarZodiacSymbols[0] goes first. The zodiac rectangle
                // is moved right by the prefix width, and the measured zodiac width is reserved
                // after it.
                if (symbolZodiacs.Length > 0 && !String.IsNullOrEmpty(symbolZodiacs[0]))
                {
                    bmpZodiacZodiac = LedGraphics.GetStringToBitmap(symbolZodiacs[0], font, zodiacProperty.ForeColor);
                    zodiacWidth += bmpZodiacZodiac.Width;
                    zodiacFrame.Location = new Point(zodiacFrame.X + zodiacWidth, zodiacFrame.Y);
                    // For example, a 16-pixel prefix and a 16-pixel zodiac put the rectangle at 16
                    // pixels past its start and bring zodiacWidth to 32.
                    zodiacWidth += zodiacFrame.Width;
                }
                if (!String.IsNullOrEmpty(symbolYear))
                {
                    bmpZodiacSymbol = LedGraphics.GetStringToBitmap(symbolYear, font, zodiacProperty.ForeColor);
                    // The year symbol follows the reserved zodiac slot; the zodiac name itself is
                    // not painted into this sub-bitmap.
                    zodiacSymbolPosition.X = zodiacWidth;
                    zodiacWidth += bmpZodiacSymbol.Width;
                }
                // The optional suffix from LunarZodiacSymbols[1] is added only when that entry
                // exists and is non-empty.
                if (symbolZodiacs.Length > 1 && !String.IsNullOrEmpty(symbolZodiacs[1]))
                {
                    bmpZodiacSymbol2 = LedGraphics.GetStringToBitmap(symbolZodiacs[1], font, zodiacProperty.ForeColor);
                    zodiacSymbol2Position.X = zodiacWidth;
                    zodiacWidth += bmpZodiacSymbol2.Width;
                }
                // The sub-bitmap is filled with BackColor before the pieces are drawn, and each
                // piece is disposed as soon as it is drawn.
                bmpZodiac = new Bitmap(zodiacWidth, height);
                Graphics gZodiac = Graphics.FromImage(bmpZodiac);
                gZodiac.Clear(BackColor);
                if (bmpZodiacZodiac != null)
                {
                    gZodiac.DrawImage(bmpZodiacZodiac, zodiacZodiacPosition);
                    bmpZodiacZodiac.Dispose();
                    bmpZodiacZodiac = null;
                }
                if (bmpZodiacSymbol != null)
                {
                    gZodiac.DrawImage(bmpZodiacSymbol, zodiacSymbolPosition);
                    bmpZodiacSymbol.Dispose();
                    bmpZodiacSymbol = null;
                }
                if (bmpZodiacSymbol2 != null)
                {
                    gZodiac.DrawImage(bmpZodiacSymbol2, zodiacSymbol2Position);
                    bmpZodiacSymbol2.Dispose();
                    bmpZodiacSymbol2 = null;
                }
                gZodiac.Dispose();
                gZodiac = null;
                // The zodiac sub-bitmap is placed after the era part, at x 0 when the era is
                // disabled.
                zodiacPosition.X = width;
                width += zodiacWidth;
            }
            // The result is null when both parts are disabled. The height is that of the last part
            // measured.
            if (width > 0 && height > 0)
            {
                bmp = new Bitmap(width, height);
                Graphics g = Graphics.FromImage(bmp);
                if (bmpChineseEra != null)
                {
                    g.DrawImage(bmpChineseEra, chineseEraPosition);
                    bmpChineseEra.Dispose();
                    bmpChineseEra = null;
                }
                if (bmpZodiac != null)
                {
                    g.DrawImage(bmpZodiac, zodiacPosition);
                    bmpZodiac.Dispose();
                    bmpZodiac = null;
                }
                g.Dispose();
                g = null;
            }
            return bmp;
        }

        /// <summary>
        /// 获取位图
        /// </summary>
        /// <returns>生成的位图</returns>
        private Bitmap DrawDate(Font font, LedLunarElementProperty monthProperty, LedLunarElementProperty monthSizeProperty, LedLunarElementProperty dayProperty, ref Rectangle monthFrame, ref Rectangle monthLeapFrame, ref Rectangle monthSizeFrame, ref Rectangle dayFrame)
        {
            Bitmap bmp = null;
            // Builds the date block left to right in the order leap marker, month, month size,
            // day, with every rectangle relative to this block.
            DateTime dt = DateTime.Now;
            Bitmap bmpMonth = null;
            Bitmap bmpMonthLeap = null;
            Bitmap bmpMonthSize = null;
            Bitmap bmpDay = null;
            Int32 width = 0;
            Int32 height = 0;
            if (monthProperty.Enabled)
            {
                monthLeapFrame.Location = new Point(width, 0);
                String symbolMonthLeap = LedCommonConst.LunarMonthLeaps[0];
                // The leap marker is always measured and given a slot when the month is enabled,
                // whether or not the current month is a leap month.
                bmpMonthLeap = LedGraphics.GetStringToBitmap(symbolMonthLeap, font, monthProperty.ForeColor);
                width += bmpMonthLeap.Width;
                height = bmpMonthLeap.Height;
                monthLeapFrame.Size = new Size(bmpMonthLeap.Width, bmpMonthLeap.Height);
                monthFrame.Location = new Point(width, 0);
                // GetLunarMonth is 1-based, so month 1 reads LunarMonths[0].
                String strMonthColumn = LedCommonConst.LunarMonths[LedCommon.GetLunarMonth(dt) - 1];
                bmpMonth = LedGraphics.GetStringToBitmap(strMonthColumn, font, monthProperty.ForeColor);
                width += bmpMonth.Width;
                height = bmpMonth.Height;
                monthFrame.Size = new Size(bmpMonth.Width, bmpMonth.Height);
                // The month size appears only when the month is enabled too, and it uses the
                // month's colour.
                if (monthSizeProperty.Enabled)
                {
                    monthSizeFrame.Location = new Point(width, 0);
                    String symbolMonthSize = LedCommonConst.LunarMonthSizes[0];
                    Int32 daysInMonth = LedCommon.GetLunarDaysInMonth(dt);
                    // A 30-day month takes LunarMonthSizes[0], and any shorter month takes
                    // LunarMonthSizes[1].
                    if (daysInMonth < 30)
                    {
                        symbolMonthSize = LedCommonConst.LunarMonthSizes[1];
                    }
                    bmpMonthSize = LedGraphics.GetStringToBitmap(symbolMonthSize, font, monthProperty.ForeColor);
                    width += bmpMonthSize.Width;
                    height = bmpMonthSize.Height;
                    monthSizeFrame.Size = new Size(bmpMonthSize.Width, bmpMonthSize.Height);
                }
            }
            if (dayProperty.Enabled)
            {
                dayFrame.Location = new Point(width, 0);
                // GetLunarDay is 1-based, so day 1 reads LunarDays[0].
                String strDayColumn = LedCommonConst.LunarDays[LedCommon.GetLunarDay(dt) - 1];
                bmpDay = LedGraphics.GetStringToBitmap(strDayColumn, font, dayProperty.ForeColor);
                width += bmpDay.Width;
                height = bmpDay.Height;
                dayFrame.Size = new Size(bmpDay.Width, bmpDay.Height);
            }
            // The result is null when neither the month nor the day is enabled. Each piece is
            // drawn at its own rectangle's location and then disposed.
            if (width > 0 && height > 0)
            {
                bmp = new Bitmap(width, height);
                Graphics g = Graphics.FromImage(bmp);
                if (bmpMonth != null)
                {
                    g.DrawImage(bmpMonth, monthFrame.Location);
                    bmpMonth.Dispose();
                    bmpMonth = null;
                }
                if (bmpMonthLeap != null)
                {
                    // Outside a leap month, the marker's slot stays blank but keeps its width, so
                    // the month and day positions do not depend on leap status.
                    Boolean isLeapMonth = LedCommon.IsLeapMonth(dt);
                    if (isLeapMonth)
                    {
                        g.DrawImage(bmpMonthLeap, monthLeapFrame.Location);
                    }
                    bmpMonthLeap.Dispose();
                    bmpMonthLeap = null;
                }
                if (bmpMonthSize != null)
                {
                    g.DrawImage(bmpMonthSize, monthSizeFrame.Location);
                    bmpMonthSize.Dispose();
                    bmpMonthSize = null;
                }
                if (bmpDay != null)
                {
                    g.DrawImage(bmpDay, dayFrame.Location);
                    bmpDay.Dispose();
                    bmpDay = null;
                }
                g.Dispose();
                g = null;
            }
            return bmp;
        }

        /// <summary>
        /// 获取位图
        /// </summary>
        /// <returns>生成的位图</returns>
        private Bitmap DrawSolarTerm(Font font, LedLunarElementProperty property, ref Rectangle solarTermFrame, ref Rectangle solarTermDayFrame, ref Rectangle solarTermDescriptionFrame)
        {
            Bitmap bmp = null;
            // Shows either a description of the upcoming solar term or the current one, depending
            // on whether today is a solar-term day.
            DateTime dt = DateTime.Now;
            Point descriptionPosition1 = new Point(0, 0);
            Point descriptionPosition2 = new Point(0, 0);
            Bitmap bmpDescription = null;
            Bitmap bmpSolarTerm = null;
            Bitmap bmpSolarTermDay = null;
            Int32 width = 0;
            Int32 height = 0;
            if (property.Enabled)
            {
                String solarTerm = LedCommon.GetSolarTerm(dt);
                // GetNextSolarTerm must return at least three '|'-separated fields, because
                // indices 0 and 2 are read below.
                String[] nextSolarTerm = LedCommon.GetNextSolarTerm(dt).Split('|');
                // An empty result means today is not a solar-term day. The block then reads:
                // description 0, next term name, third field of the next-term string, description
                // 1.
                if (String.IsNullOrEmpty(solarTerm))
                {
                    solarTermDescriptionFrame.Location = new Point(width, 0);
                    Bitmap bmpSymbol1 = LedGraphics.GetStringToBitmap(LedCommonConst.SolarTermDescriptions[0], font, property.ForeColor);
                    descriptionPosition1.X = width;
                    width += bmpSymbol1.Width;
                    height = bmpSymbol1.Height;
                    solarTermFrame.Location = new Point(width, 0);
                    bmpSolarTerm = LedGraphics.GetStringToBitmap(nextSolarTerm[0], font, property.ForeColor);
                    width += bmpSolarTerm.Width;
                    height = bmpSolarTerm.Height;
                    solarTermFrame.Size = new Size(bmpSolarTerm.Width, bmpSolarTerm.Height);
                    solarTermDayFrame.Location = new Point(width, 0);
                    bmpSolarTermDay = LedGraphics.GetStringToBitmap(nextSolarTerm[2], font, property.ForeColor);
                    width += bmpSolarTermDay.Width;
                    height = bmpSolarTermDay.Height;
                    // The day rectangle is half as wide as the bitmap of the third field.
                    solarTermDayFrame.Size = new Size(bmpSolarTermDay.Width / 2, bmpSolarTermDay.Height);
                    Bitmap bmpSymbol2 = LedGraphics.GetStringToBitmap(LedCommonConst.SolarTermDescriptions[1], font, property.ForeColor);
                    descriptionPosition2.X = width;
                    width += bmpSymbol2.Width;
                    height = bmpSymbol2.Height;
                    // The description rectangle spans the whole block, because both description
                    // pieces are composed onto one full-width bitmap at their own x positions.
                    solarTermDescriptionFrame.Size = new Size(width, height);
                    bmpDescription = new Bitmap(width, height);
                    Graphics gDescription = Graphics.FromImage(bmpDescription);
                    gDescription.DrawImage(bmpSymbol1, descriptionPosition1);
                    gDescription.DrawImage(bmpSymbol2, descriptionPosition2);
                    bmpSymbol1.Dispose();
                    bmpSymbol2.Dispose();
                    gDescription.Dispose();
                    bmpSymbol1 = null;
                    bmpSymbol2 = null;
                    gDescription = null;
                }
                else
                {
                    solarTermDescriptionFrame.Location = new Point(width, 0);
                    // On a solar-term day, descriptions 2 and 3 are joined into one leading
                    // bitmap, and its rectangle is half that bitmap's width.
                    bmpDescription = LedGraphics.GetStringToBitmap(LedCommonConst.SolarTermDescriptions[2] + LedCommonConst.SolarTermDescriptions[3], font, property.ForeColor);
                    width += bmpDescription.Width;
                    height = bmpDescription.Height;
                    solarTermDescriptionFrame.Size = new Size(bmpDescription.Width / 2, bmpDescription.Height);
                    solarTermFrame.Location = new Point(width, 0);
                    bmpSolarTerm = LedGraphics.GetStringToBitmap(solarTerm, font, property.ForeColor);
                    width += bmpSolarTerm.Width;
                    height = bmpSolarTerm.Height;
                    solarTermFrame.Size = new Size(bmpSolarTerm.Width, bmpSolarTerm.Height);
                    solarTermDayFrame.Location = new Point(width, 0);
                    // The day slot is sized from "00" and then discarded, so it stays blank while
                    // its rectangle records the space.
                    bmpSolarTermDay = LedGraphics.GetStringToBitmap("00", font, property.ForeColor);
                    width += bmpSolarTermDay.Width;
                    solarTermDayFrame.Size = new Size(bmpSolarTermDay.Width / 2, bmpSolarTermDay.Height);
                    bmpSolarTermDay.Dispose();
                    bmpSolarTermDay = null;
                }
            }
            // The description is drawn first, then the term name, then the day (the day is drawn
            // only when it is not a solar-term day). The result is null when the solar term is
            // disabled.
            if (width > 0 && height > 0)
            {
                bmp = new Bitmap(width, height);
                Graphics g = Graphics.FromImage(bmp);
                if (bmpDescription != null)
                {
                    g.DrawImage(bmpDescription, solarTermDescriptionFrame.Location);
                    bmpDescription.Dispose();
                    bmpDescription = null;
                }
                if (bmpSolarTerm != null)
                {
                    g.DrawImage(bmpSolarTerm, solarTermFrame.Location);
                    bmpSolarTerm.Dispose();
                    bmpSolarTerm = null;
                }
                if (bmpSolarTermDay != null)
                {
                    g.DrawImage(bmpSolarTermDay, solarTermDayFrame.Location);
                    bmpSolarTermDay.Dispose();
                    bmpSolarTermDay = null;
                }
                g.Dispose();
                g = null;
            }
            return bmp;
        }
    }

    /// <summary>
    /// 农历元素属性
    /// </summary>
    public class LedLunarElementProperty
    {
        /// <summary>
        /// Colour used to render this part's text in the background builders.
        /// </summary>
        public Color ForeColor
        {
            get;
            set;
        }

        /// <summary>
        /// When false, the part is skipped and its rectangle stays empty.
        /// </summary>
        public Boolean Enabled
        {
            get;
            set;
        }
    }
}
