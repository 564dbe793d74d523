/*
 * Supplies one page bitmap for each string in LedCommonConst.WeatherSeparators and has no Draw
 * method. The other weather elements write WeatherSeparators[0] into their own text instead.
 * Unlike most of them, its constructor sets no DataFormat.
 */
using System.Drawing;
using LedModel.Element;
using LedModel.Const;
using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 分隔符文件元素
    /// 分隔符不需要绘图
    /// </summary>
    public class LedWeatherSeparator : LedEWeather
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LedWeatherSeparator()
            : base()
        {
            PageCount = LedCommonConst.WeatherSeparators.Length;
            DataType = LedElementDataType.Weather_Separator;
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
                // Page i holds separator i, so PageCount must keep matching the array length set
                // in the constructor.
                resultArray[i] = GetClipBitmap(LedCommonConst.WeatherSeparators[i], height, Y, font);
            }

            return resultArray;
        }
    }
}
