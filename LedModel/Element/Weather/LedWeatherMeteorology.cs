/*
 * Draws free meteorology text onto an LED weather bitmap and builds page bitmaps from the fixed
 * LedCommonConst.WeatherMeteorologys list. Unlike the index elements, it uses no label or
 * separator and does not override GetDataType. Draw disposes only its own Graphics and text
 * bitmap, not the caller's bitmap.
 */
using System.Drawing;
using LedModel.Element;
using LedModel.Const;
using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 气象文件元素
    /// </summary>
    public class LedWeatherMeteorology : LedEWeather
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LedWeatherMeteorology()
            : base()
        {
            PageCount = LedCommonConst.WeatherMeteorologys.Length;
            DataType = LedElementDataType.Weather_Meteorology;
            DataFormat = LedElementDataFormat.Compression;
        }
        /// <summary>
        /// 绘制图像
        /// </summary>
        /// <param name="bmp">绘图背景图像</param>
        /// <param name="meteorology">气象</param>
        /// <param name="font">字体</param>
        public void Draw(Bitmap bmp, string meteorology, Font font)
        {
            Graphics g = Graphics.FromImage(bmp);

            // Null or empty input draws "-"; any other text is drawn exactly as given, with
            // nothing in front.
            Bitmap bt = (string.IsNullOrEmpty(meteorology) ? "-" : meteorology).GetStringToBitmap(font, ForeColor);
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
            // Pages come from the constant list, not from text passed to Draw, so a Draw call
            // leaves them unchanged.
            Bitmap[] resultArray = new Bitmap[PageCount];
            for (int i = 0; i < resultArray.Length; i++)
            {
                resultArray[i] = GetClipBitmap(LedCommonConst.WeatherMeteorologys[i], height, Y, font);
            }

            return resultArray;
        }
    }
}
