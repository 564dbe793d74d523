/*
 * Draws the number taken from the next solar term's record, but only on dates that are not
 * themselves solar-term days. On a term day nothing is drawn. Images are the ten digits 0 to 9,
 * which PageCount = 10 reflects.
 */
using System;
using System.Drawing;
using LedModel.Const;
using LedModel.Enum;

namespace LedModel.Element.Lunar
{
    /// <summary>
    /// 农历节气
    /// </summary>
    [Serializable]
    public class LedLunarSolarTermDay : Foundation.LedElement
    {
        /// <summary>
        /// Construtor
        /// </summary>
        public LedLunarSolarTermDay()
        {
            PageCount = 10; // 数字
            IdenticalCount = 2; // 相同模式（2）
            DataType = LedElementDataType.Lunar_SolarTermDay; // 数据类型
        }

        /// <summary>
        /// 画元素
        /// </summary>
        /// <param name="bmp">画板</param>
        /// <param name="dt">日期</param>
        /// <param name="font">字体名称</param>
        public void Draw(Bitmap bmp, DateTime dt, Font font)
        {
            // 转成 画布
            Graphics g = Graphics.FromImage(bmp);

            var solarTerm = Foundation.LedCommon.GetSolarTerm(dt);
            // Only the no-term branch draws. The else branch just releases the canvas, so a term
            // day leaves the bitmap as it was.
            if (string.IsNullOrEmpty(solarTerm))
            {
                // 数字
                string day = Foundation.LedCommon.GetNextSolarTerm(dt).Split('|')[2];
                Bitmap bmptxt = Foundation.LedGraphics.GetStringToBitmap(day, font, ForeColor);
                g.DrawImage(bmptxt, new Point(X, Y));

                // 释放资源
                g.Dispose();
                bmptxt.Dispose();
                g = null;
                bmptxt = null;
            }
            else
            {
                // The canvas is released here because no drawing happens on a term day.
                g.Dispose();
            }
        }

        /// <summary>
        /// 图片list
        /// </summary>
        /// <param name="height">图片高度</param>
        /// <param name="font">字体名称</param>
        /// <returns>每个表元素的组成图片list</returns>
        public Bitmap[] GetBmpList(int height, Font font)
        {
            Bitmap[] lstBitmap = new Bitmap[10];

            for (int i = 0; i < lstBitmap.Length; i++)
            {
                // 取得字符的图形
                lstBitmap[i] = GetClipBitmap(i.ToString(), height, Y, font);
            }

            return lstBitmap;
        }
    }
}
