/*
 * Builds the page bitmaps of the AQI weather element: a label page followed by one page per digit.
 * It also draws a label, separator and value string onto a bitmap supplied by the caller.
 * PageCount is set to 11 for this layout.
 */
using System.Drawing;

using LedModel.Const;
using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// AQI指数
    /// </summary>
    public class LedWeatherAQI : LedEWeather
    {
        /// <summary>
        /// 构造
        /// </summary>
        public LedWeatherAQI()
        {
            this.PageCount = 11;
            this.DataType = LedElementDataType.Weather_AQI;
            this.DataFormat = LedElementDataFormat.Compression;
        }

        /// <summary>
        /// 获取所属类别
        /// </summary>
        /// <returns></returns>
        protected override byte GetDataType()
        {
            // Keeps the last decimal digit of the data type value and adds 10; for example, an
            // enum value of 23 would give 13.
            return (byte)((int)DataType % 10 + 10);
        }

        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="aqi"></param>
        /// <param name="font"></param>
        public void Draw(Bitmap bmp, string aqi, Font font)
        {
            Graphics g = Graphics.FromImage(bmp);

            // Label, separator and value are rendered to a temporary bitmap that is drawn at X, Y;
            // a null or empty aqi shows as a dash. Only the temporary graphics and string bitmap
            // are disposed, and bmp stays with the caller.
            string str = string.Format("{0}{1}{2}", LedCommonConst.WeatherAQIs[0],
                LedCommonConst.WeatherSeparators[0], string.IsNullOrEmpty(aqi) ? "-" : aqi);
            Bitmap bmpStr = LedGraphics.GetStringToBitmap(str, font, this.ForeColor);

            g.DrawImage(bmpStr, new Point(this.X, this.Y));

            g.Dispose();
            bmpStr.Dispose();

            g = null;
            bmpStr = null;
        }

        /// <summary>
        /// 获取位图列表
        /// </summary>
        /// <param name="height"></param>
        /// <param name="font"></param>
        /// <returns></returns>
        public Bitmap[] GetBmpList(int height, Font font)
        {
            Bitmap[] bmpList = new Bitmap[this.PageCount];

            bmpList[0] = GetClipBitmap(LedCommonConst.WeatherAQIs[0], height, this.Y, font);
            // Page i + 1 holds the digit i, so with PageCount 11, pages 1 to 10 hold "0" to "9".
            for (int i = 0; i < bmpList.Length - 1; i++)
            {
                bmpList[i + 1] = GetClipBitmap(i.ToString(), height, this.Y, font);
            }

            return bmpList;
        }
    }
}
