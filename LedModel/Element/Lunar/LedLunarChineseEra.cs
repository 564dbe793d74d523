/*
 * Renders the era element. Draw paints the stem-and-branch text for a given date at the element's
 * X and Y onto a supplied bitmap. GetBmpList prepares all 22 single-value pages, stems first and
 * then branches, clipped to a height.
 */
using System;
using System.Drawing;
using LedModel.Foundation;
using LedModel.Enum;
using LedModel.Const;

namespace LedModel.Element.Lunar
{
    public class LedLunarChineseEra : LedElement
    {
        public LedLunarChineseEra()
            : base()
        {
            // The 22 pages are the 10 CelestialStems entries followed by the 12
            // TerrestrialBranches entries, matching GetBmpList's indexing.
            PageCount = 22;
            IdenticalCount = 2;
            DataType = LedElementDataType.Lunar_ChineseEra;
        }

        public void Draw(Bitmap bmp, DateTime dt, Font font)
        {
            // GetCelestialStem and GetTerrestrialBranch return 1-based positions, hence the minus
            // 1.
            String column0 = LedCommonConst.CelestialStems[LedCommon.GetCelestialStem(dt) - 1];
            String column1 = LedCommonConst.TerrestrialBranches[LedCommon.GetTerrestrialBranch(dt) - 1];
            String column = column0 + column1;
            Graphics g = Graphics.FromImage(bmp);
            Bitmap bmpColumn = LedGraphics.GetStringToBitmap(column, font, ForeColor);
            g.DrawImage(bmpColumn, new Point(this.X, this.Y));
            g.Dispose();
            bmpColumn.Dispose();
            g = null;
            bmpColumn = null;
        }

        public Bitmap[] GetBmpList(int height, Font font)
        {
            Bitmap[] returnValue = new Bitmap[22];
            for (int i = 0; i < 10; i++)
            {
                returnValue[i] = GetClipBitmap(LedCommonConst.CelestialStems[i], height, this.Y, font);
            }
            for (int i = 0; i < 12; i++)
            {
                // Branch i lands at index i + 10, so index 12 holds the third branch.
                returnValue[i + 10] = GetClipBitmap(LedCommonConst.TerrestrialBranches[i], height, this.Y, font);
            }
            return returnValue;
        }
    }
}
