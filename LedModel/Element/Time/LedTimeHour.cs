/*
 * Draws an hour as two digits onto a caller's bitmap at this element's X and Y, and builds one
 * clipped image per digit 0 to 9. The constructor sets PageCount 10, IdenticalCount 2 and the
 * Time_Hour data type.
 */
namespace LedModel.Element.Time
{
    public class LedTimeHour : LedModel.Foundation.LedElement
    {
        
        public LedTimeHour() { PageCount = 10; IdenticalCount = 2; DataType = LedModel.Enum.LedElementDataType.Time_Hour; }

        public void Draw(System.Drawing.Bitmap bmp, int hour, System.Drawing.Font font)
        {
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
            // D2 pads to two digits, so 7 becomes "07" while 123 stays "123". Clipping uses the
            // element's Height.
            System.Drawing.Bitmap resultBitmap = LedModel.Foundation.LedGraphics.ClipBitmap(LedModel.Foundation.LedGraphics.GetStringToBitmap(hour.ToString("D2"), font, ForeColor), Height);
            g.DrawImage(resultBitmap, new System.Drawing.Point(X, Y));
            g.Dispose();
            resultBitmap.Dispose();

            g = null;
            resultBitmap = null;
        }

        public System.Drawing.Bitmap[] GetBmpList(int height, System.Drawing.Font font)
        {
            System.Drawing.Bitmap[] result = new System.Drawing.Bitmap[10];

            for (int i = 0; i < result.Length; i++)
            {
                // The index equals the digit, so result[3] holds "3".
                result[i] = GetClipBitmap(i.ToString(), height, font);
            }

            return result;
        }

    }
}
