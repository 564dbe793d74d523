using System.Drawing;
using LedModel.Const;
using LedModel.Element;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 城市天气文件元素
    /// </summary>
    public class LedWeatherCity : LedEWeather
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LedWeatherCity()
            : base()
        {
            DataType = LedElementDataType.Weather_City;
        }

        /// <summary>
        /// 绘制图像
        /// </summary>
        /// <param name="bmp">绘图背景图像</param>
        /// <param name="cityName">城市名</param>
        /// <param name="font">字体</param>
        public Bitmap Draw(Bitmap bmp, string cityName, Font font)
        {
            Graphics g = Graphics.FromImage(bmp);
            // A null or empty name is drawn as "-", so the element always has an image.
            Bitmap b = (string.IsNullOrEmpty(cityName) ? "-" : cityName).GetStringToBitmap(font, ForeColor);

            g.DrawImage(b, new Point(X, Y));

            // Only the Graphics is released here; the returned bitmap belongs to the caller, who
            // must dispose it.
            g.Dispose();
            g = null;

            return b;
        }

        /// <summary>
        /// 获取图像列表
        /// </summary>
        /// <param name="height">高度</param>
        /// <param name="font">字体</param>
        /// <returns>图像列表</returns>
        public Bitmap[] GetBmpList(int height, string cityName, Font font)
        {
            Bitmap[] resultArray = new Bitmap[PageCount];
            for (int i = 0; i < resultArray.Length; i++)
            {
                // Every page holds the same name; PageCount is left at the base value.
                resultArray[i] = GetClipBitmap(string.IsNullOrEmpty(cityName) ? "-" : cityName, height, Y, font);
            }

            return resultArray;
        }
    }
}
