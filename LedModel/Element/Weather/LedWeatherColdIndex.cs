/*
 * Renders the cold index for an LED weather display as a labelled line and as page bitmaps. The
 * constructor ties PageCount to LedCommonConst.WeatherColdIndexes, whose entry 0 serves as the
 * label and whose later entries are the index values. Draw composes label, first separator and
 * selected value, paints the result at X,Y and then disposes only its own Graphics and text
 * bitmap. GetBmpList turns each array entry into one clipped page at Y.
 */
using System.Drawing;
using LedModel.Element;
using LedModel.Const;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 感冒指数文件元素
    /// </summary>
    public class LedWeatherColdIndex: LedEWeather
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LedWeatherColdIndex()
            : base()
        {
            // GetBmpList reads WeatherColdIndexes[i] for every page, so this count must not exceed
            // the array length.
            PageCount = LedCommonConst.WeatherColdIndexes.Length;
            DataType = LedElementDataType.Weather_ColdIndex;
            DataFormat = LedElementDataFormat.Compression;
        }

        /// <summary>
        /// 获取元素底层数据类型
        /// </summary>
        /// <returns>底层数据类型</returns>
        protected override byte GetDataType()
        {
            // Maps the enum to last digit plus 10; for example, an enum value of 41 would give 1 +
            // 10 = 11.
            return (byte)((int)DataType % 10 + 10);
        }

        /// <summary>
        /// 绘制图像
        /// </summary>
        /// <param name="bmp">绘图背景图像</param>
        /// <param name="index">指数</param>
        /// <param name="font">字体</param>
        public void Draw(Bitmap bmp, string index, Font font)
        {
            Graphics g = Graphics.FromImage(bmp);
            string coldIndexString = string.Empty;
            int indexIndex = -1;
            // Parsed but out-of-range input such as "0" or "-2" yields an empty value after the
            // separator. Unparsable or null input yields "-".
            if (int.TryParse(index, out indexIndex))
            {
                if (indexIndex > 0 && indexIndex < LedCommonConst.WeatherColdIndexes.Length)
                {
                    coldIndexString = LedCommonConst.WeatherColdIndexes[indexIndex];
                }
            }
            else
            {
                coldIndexString = "-";
            }

            string coldIndex = string.Format("{0}{1}{2}", LedCommonConst.WeatherColdIndexes[0], LedCommonConst.WeatherSeparators[0], coldIndexString);

            Bitmap bt = coldIndex.GetStringToBitmap(font, ForeColor);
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
                resultArray[i] = GetClipBitmap(LedCommonConst.WeatherColdIndexes[i], height, Y, font);
            }

            return resultArray;
        }
    }
}
