/*
 * Draws a temperature unit string onto an LED weather bitmap and builds one page bitmap per entry
 * of LedCommonConst.WeatherTemperatureUnits. Draw takes no text from its caller, because the unit
 * it paints is chosen from the constant array through PageCount.
 */
using System.Drawing;
using LedModel.Element;
using LedModel.Const;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 气温单位文件元素
    /// </summary>
    public class LedWeatherTemperatureUnit: LedEWeather
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LedWeatherTemperatureUnit()
            : base()
        {
            PageCount = LedCommonConst.WeatherTemperatureUnits.Length;
            DataType = LedElementDataType.Weather_TemperatureUnit;
            DataFormat = LedElementDataFormat.Compression;
        }

        /// <summary>
        /// 绘制图像
        /// </summary>
        /// <param name="bmp">绘图背景图像</param>
        /// <param name="font">字体</param>
        public void Draw(Bitmap bmp, Font font)
        {
            Graphics g = Graphics.FromImage(bmp);
            // Picks the last unit entry through PageCount - 1, which relies on PageCount still
            // equalling the array length; with three units it draws entry 2.
            string temperatureUnit = LedCommonConst.WeatherTemperatureUnits[PageCount - 1];

            Bitmap bt = temperatureUnit.GetStringToBitmap(font, ForeColor);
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
                // Page i holds unit i, matching the order of the constant array.
                resultArray[i] = GetClipBitmap(LedCommonConst.WeatherTemperatureUnits[i], height, Y, font);
            }

            return resultArray;
        }
    }
}
