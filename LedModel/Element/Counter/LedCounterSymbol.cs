/*
 * Supplies the two glyph pages for a counter's sign position, a minus at index 0 and a plus at
 * index 1, clipped to a target height, and reports the drawn size of the minus glyph.
 */
using System.Drawing;
using LedModel.Foundation;
using LedModel.Enum;
using LedModel.Const;

namespace LedModel.Element.Counter
{
    public class LedCounterSymbol : LedElement
    {
        public LedCounterSymbol()
            : base()
        {   
            PageCount = 2;   
            DataType = LedElementDataType.Counter_Symbol;
        }

        protected override byte GetDataType()
        {
            // Keeps the last decimal digit of DataType and adds 10; for example, an enum value of
            // 23 yields 13.
            return (byte)((int)DataType % 10 + 10);
        }

        public Size GetDrawSize(int height, Font font)
        {
            Size dataSize = new Size(0, 0);
            Bitmap bmp = LedGraphics.ClipBitmap(LedGraphics.GetStringToBitmap("-", font, ForeColor), height);
            // A clipped result of 1x1 counts as empty and returns a zero size, although Width and
            // Height still take the bitmap's dimensions.
            if (bmp.Size != new Size(1, 1))
            {
                dataSize = bmp.Size;
            }
            this.Width = bmp.Width;
            this.Height = bmp.Height;
            bmp.Dispose();
            bmp = null;
            return dataSize;
        }

        public Bitmap[] GetBmpList(int height, Font font)
        {
            // The order matches PageCount 2. Neither bitmap is disposed here.
            Bitmap[] returnValue = new Bitmap[2];
            returnValue[0] = LedGraphics.GetStringToBitmap("-", font, ForeColor);
            returnValue[1] = LedGraphics.GetStringToBitmap("+", font, ForeColor);
            LedGraphics.ClipBitmaps(returnValue, height);
            return returnValue;
        }

    }
}
