/*
 * Builds the air-quality weather element, with one page bitmap per entry of WeatherAirQualitys.
 * Draw writes the label plus a value onto a bitmap supplied by the caller. It does not override
 * GetDataType, so the base category is used.
 */
using System.Drawing;

using LedModel.Const;
using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 空气质量
    /// </summary>
    public class LedWeatherAirQuality : LedEWeather
    {
        /// <summary>
        /// 构造
        /// </summary>
        public LedWeatherAirQuality()
        {
            this.PageCount = LedCommonConst.WeatherAirQualitys.Length;
            this.DataType = LedElementDataType.Weather_AirQuality;
            this.DataFormat = LedElementDataFormat.Compression;
        }

        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="airQuality"></param>
        /// <param name="font"></param>
        public void Draw(Bitmap bmp, string airQuality, Font font)
        {
            Graphics g = Graphics.FromImage(bmp);

            // Unlike the index elements, no separator is placed between label and value; a null or
            // empty value shows as a dash.
            string str = string.Format("{0}{1}", LedCommonConst.WeatherAirQualitys[0], string.IsNullOrEmpty(airQuality) ? "-" : airQuality);
            Bitmap bmpStr = LedGraphics.GetStringToBitmap(str, font, this.ForeColor);

            // The temporary string bitmap is drawn at X, Y and disposed together with its
            // graphics; bmp itself is left to the caller.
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

            // Page i holds entry i, so the page count matches the array length set in the
            // constructor.
            for (int i = 0; i < bmpList.Length; i++)
            {
                bmpList[i] = GetClipBitmap(LedCommonConst.WeatherAirQualitys[i], height, this.Y, font);
            }

            return bmpList;
        }
    }
}
