/*
 * Renders the lunar-day element. Draw paints the day text for a date at the element's position
 * onto a supplied bitmap. GetBmpList prepares one clipped page for each of the 30 LunarDays
 * entries.
 */
using System;
using System.Drawing;
using LedModel.Foundation;
using LedModel.Enum;
using LedModel.Const;

namespace LedModel.Element.Lunar
{
    public class LedLunarDay : LedElement
    {
        public LedLunarDay()
            : base()
        {
            PageCount = 30;
            DataType = LedElementDataType.Lunar_Day;
        }

        public void Draw(Bitmap bmp, DateTime dt, Font font, LedLunarLineStyle lineStyle, LedTextAlign textAlign)
        {
            Int32 gap = 0;
            // In multiline layouts that are not right-aligned, outside a leap month, the day
            // shifts left by the width of the leap marker, which the background's date block
            // always reserves. When centred, it shifts by half that width. A 16-pixel marker gives
            // a shift of -16 when left-aligned or -8 when centred.
            if (lineStyle == LedLunarLineStyle.Multiline && textAlign != LedTextAlign.Right)
            {
                Boolean isLeapMonth = LedCommon.IsLeapMonth(dt);
                if (!isLeapMonth)
                {
                    String symbolMonthLeap = LedCommonConst.LunarMonthLeaps[0];
                    Bitmap bmpSymbol = LedGraphics.GetStringToBitmap(symbolMonthLeap, font, ForeColor);
                    if (bmpSymbol != null)
                    {
                        gap = -1 * bmpSymbol.Width;
                        if (textAlign == LedTextAlign.Center)
                        {
                            gap /= 2;
                        }
                        bmpSymbol.Dispose();
                        bmpSymbol = null;
                    }
                }
            }
            Graphics g = Graphics.FromImage(bmp);
            // GetLunarDay is 1-based, so day 1 reads LunarDays[0].
            String strColumn = LedCommonConst.LunarDays[LedCommon.GetLunarDay(dt) - 1];
            Bitmap bmpColumn = LedGraphics.GetStringToBitmap(strColumn, font, ForeColor);
            g.DrawImage(bmpColumn, new Point(this.X + gap, this.Y));
            g.Dispose();
            bmpColumn.Dispose();
            g = null;
            bmpColumn = null;
        }

        public Bitmap[] GetBmpList(int height, Font font)
        {
            Bitmap[] bmpList = new Bitmap[30];
            for (int i = 0; i < bmpList.Length; i++)
            {
                // Index i holds day i + 1.
                bmpList[i] = GetClipBitmap(LedCommonConst.LunarDays[i], height, Y, font);
            }
            return bmpList;
        }
    }
}
