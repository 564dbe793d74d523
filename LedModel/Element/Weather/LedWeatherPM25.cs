/*
 * Renders a PM2.5 reading for an LED weather display as label, first separator and value, and
 * builds page bitmaps for the label and the ten digits. Draw accepts the reading as free text and
 * substitutes "-" for null or empty input. GetBmpList fixes the page layout at 11 entries
 * regardless of the reading.
 */
using System.Drawing;
using LedModel.Element;
using LedModel.Const;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// PM2.5文件元素
    /// </summary>
    public class LedWeatherPM25: LedEWeather
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LedWeatherPM25()
            : base()
        {
            // One label page plus ten digit pages; GetBmpList depends on exactly this count.
            PageCount = 11;
            DataType = LedElementDataType.Weather_PM25;
            DataFormat = LedElementDataFormat.Compression;
        }

        /// <summary>
        /// 获取元素底层数据类型
        /// </summary>
        /// <returns>底层数据类型</returns>
        protected override byte GetDataType()
        {
            // Last digit of the enum value plus 10, so an enum value of 26 would give 6 + 10 = 16.
            return (byte)((int)DataType % 10 + 10);
        }

        /// <summary>
        /// 绘制图像
        /// </summary>
        /// <param name="bmp">绘图背景图像</param>
        /// <param name="pm25">PM2.5值</param>
        /// <param name="font">字体</param>
        public void Draw(Bitmap bmp, string pm25, Font font)
        {
            Graphics g = Graphics.FromImage(bmp);
            string pm25String = string.Format("{0}{1}{2}", LedCommonConst.WeatherPM25s[0], LedCommonConst.WeatherSeparators[0], string.IsNullOrEmpty(pm25) ? "-" : pm25);

            Bitmap bt = pm25String.GetStringToBitmap(font, ForeColor);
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
            resultArray[0] = GetClipBitmap(LedCommonConst.WeatherPM25s[0], height, Y, font);

            // i runs 0..9 and fills slots 1..10, so page 1 holds "0" and page 10 holds "9",
            // leaving page 0 for the label.
            for (int i = 0; i < resultArray.Length - 1; i++)
            {
                resultArray[i + 1] = GetClipBitmap(i.ToString(), height, Y, font);
            }

            return resultArray;
        }
    }
}
