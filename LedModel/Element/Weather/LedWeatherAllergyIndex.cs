/*
 * Builds the allergy-index weather element, with one page per entry of WeatherAllergyIndexes and
 * entry 0 used as the label. Draw turns a numeric index string into its entry text on a bitmap
 * supplied by the caller.
 */
using System.Drawing;
using System.Windows.Forms;

using LedModel.Const;
using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 过敏指数
    /// </summary>
    public class LedWeatherAllergyIndex : LedEWeather
    {
        /// <summary>
        /// 构造
        /// </summary>
        public LedWeatherAllergyIndex()
        {
            this.PageCount = LedCommonConst.WeatherAllergyIndexes.Length;
            this.DataType = LedElementDataType.Weather_AllergyIndex;
            this.DataFormat = LedElementDataFormat.Compression;
        }

        /// <summary>
        /// 获取所属类别
        /// </summary>
        /// <returns></returns>
        protected override byte GetDataType()
        {
            // Last decimal digit of the data type value plus 20, which differs from the offset of
            // 10 used by the AQI and air-conditioning elements; a value of 45, for example, gives
            // 25.
            return (byte)((int)DataType % 10 + 20);
        }

        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="index"></param>
        /// <param name="font"></param>
        public void Draw(Bitmap bmp, string index, Font font)
        {
            Graphics g = Graphics.FromImage(bmp);

            string showIndex = string.Empty;
            int intIndex = -1;
            // Only an index from 1 up to the array length minus 1 shows its entry. Non-numeric
            // input, 0 and out-of-range values all leave the value part empty, and unlike the
            // air-conditioning element no dash is shown.
            if (int.TryParse(index, out intIndex))
            {
                if (intIndex > 0 && intIndex < LedCommonConst.WeatherAllergyIndexes.Length)
                {
                    showIndex = LedCommonConst.WeatherAllergyIndexes[intIndex];
                }
            }
            string str = string.Format("{0}{1}{2}", LedCommonConst.WeatherAllergyIndexes[0], LedCommonConst.WeatherSeparators[0], showIndex);

            Bitmap bmpIndex = LedGraphics.GetStringToBitmap(str, font, this.ForeColor);

            // The rendered label, separator and value are drawn at X, Y; only the temporary
            // graphics and bitmap are disposed.
            g.DrawImage(bmpIndex, new Point(this.X, this.Y));

            g.Dispose();
            bmpIndex.Dispose();

            g = null;
            bmpIndex = null;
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

            for (int i = 0; i < bmpList.Length; i++)
            {
                bmpList[i] = GetClipBitmap(LedCommonConst.WeatherAllergyIndexes[i], height, this.Y, font);
            }

            return bmpList;
        }
    }
}
