/*
 * Draws a minimum and maximum temperature pair onto an LED weather bitmap and builds ten digit
 * pages for it. The pages hold only the digits, while Draw writes the full text in a single pass.
 * Draw disposes its own Graphics and text bitmap but not the caller's bitmap.
 */
using System.Drawing;
using LedModel.Element;
using LedModel.Const;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 最高最低气温文件元素
    /// </summary>
    public class LedWeatherTemperature: LedEWeather
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LedWeatherTemperature()
            : base()
        {
            // Ten pages, one per decimal digit, produced by GetBmpList.
            PageCount = 10;
            DataType = LedElementDataType.Weather_Temperature;
        }

        /// <summary>
        /// 绘制图像
        /// </summary>
        /// <param name="bmp">绘图背景图像</param>
        /// <param name="minTemperature">最低气温</param>
        /// <param name="maxTemperature">最高气温</param>
        /// <param name="font">字体</param>
        public void Draw(Bitmap bmp, string minTemperature, string maxTemperature, Font font)
        {
            Graphics g = Graphics.FromImage(bmp);
            // Composes minimum, the first temperature unit entry, then maximum; "5" and "12" give
            // "5", then the unit, then "12". Each missing value becomes "-".
            string temperature = string.Format("{0}{1}{2}", (string.IsNullOrEmpty(minTemperature) ? "-" : minTemperature), LedCommonConst.WeatherTemperatureUnits[0],
                (string.IsNullOrEmpty(maxTemperature) ? "-" : maxTemperature));

            Bitmap bt = temperature.GetStringToBitmap(font, ForeColor);
            g.DrawImage(bt, new Point(X, Y));

            g.Dispose();
            bt.Dispose();
            g = null;
            bt = null;    
        }

        /// <summary>
        /// 获取图像列表
        /// </summary>
        /// <param name="height">高度</param>
        /// <param name="font">字体</param>
        /// <returns>图像列表</returns>
        public Bitmap[] GetBmpList(int height, Font font)
        {
            Bitmap[] resultArray = new Bitmap[PageCount];
            for (int i = 0; i < resultArray.Length; i++)
            {
                // Page i is digit i as text, so pages 0..9 hold "0" through "9".
                resultArray[i] = GetClipBitmap(i.ToString(), height, Y, font);
            }

            return resultArray;
        }
    }
}
