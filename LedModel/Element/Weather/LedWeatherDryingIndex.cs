/*
 * Renders the drying index for an LED weather display as a labelled line and as page bitmaps.
 * PageCount follows the length of LedCommonConst.WeatherDryingIndexes; entry 0 is the label and
 * the rest are selectable values. Draw places label, first separator and value at X,Y on the
 * caller's bitmap. GetBmpList clips each array entry into its own page at Y.
 */
using System.Drawing;
using LedModel.Element;
using LedModel.Const;
using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 晾晒指数文件元素
    /// </summary>
    public class LedWeatherDryingIndex : LedEWeather
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LedWeatherDryingIndex()
            : base()
        {
            PageCount = LedCommonConst.WeatherDryingIndexes.Length;
            DataType = LedElementDataType.Weather_DryingIndex;
            DataFormat = LedElementDataFormat.Compression;
        }

        /// <summary>
        /// 获取元素底层数据类型
        /// </summary>
        /// <returns>底层数据类型</returns>
        protected override byte GetDataType()
        {
            // Last digit of the enum value plus 20; an enum value of 52 would give 2 + 20 = 22.
            return (byte)((int)DataType % 10 + 20);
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
            string dryingIndexString = string.Empty;
            int indexIndex = -1;
            // Because parse and range test are combined, non-numeric, null and out-of-range input
            // all leave the value empty, with no "-" fallback.
            if (int.TryParse(index, out indexIndex) && indexIndex > 0 && indexIndex < LedCommonConst.WeatherDryingIndexes.Length)
            {
                dryingIndexString = LedCommonConst.WeatherDryingIndexes[indexIndex];
            }

            string dryingIndex = string.Format("{0}{1}{2}", LedCommonConst.WeatherDryingIndexes[0], LedCommonConst.WeatherSeparators[0], dryingIndexString);

            Bitmap bt = dryingIndex.GetStringToBitmap(font, ForeColor);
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
                resultArray[i] = GetClipBitmap(LedCommonConst.WeatherDryingIndexes[i], height, Y, font);
            }

            return resultArray;
        }
    }
}
