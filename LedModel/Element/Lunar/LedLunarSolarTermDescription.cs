/*
 * Draws fixed wording around a solar term, picked by whether the date is a term day, and builds
 * images for the four SolarTermDescriptions entries. On a non-term day, entry 0 is placed at the
 * left edge and entry 1 right-aligned within Width. On a term day, entries 2 and 3 are joined and
 * drawn from X. GetBmpList clips the four entries in table order, matching PageCount = 4.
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
    public class LedLunarSolarTermDescription : Foundation.LedElement
    {
        /// <summary>
        /// Construtor
        /// </summary>
        public LedLunarSolarTermDescription()
        {
            PageCount = 4;
            IdenticalCount = 2; // 相同模式（2）
            DataType = LedElementDataType.Lunar_SolarTermDescription; // 数据类型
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
            string day = string.Empty;
            var solarTerm = Foundation.LedCommon.GetSolarTerm(dt);
            // A null or empty term means dt is not a term day, so the two-part wording is used.
            if (string.IsNullOrEmpty(solarTerm))
            {
                day = LedCommonConst.SolarTermDescriptions[0];
                Bitmap bmptxt = Foundation.LedGraphics.GetStringToBitmap(day, font, ForeColor);
                g.DrawImage(bmptxt, new Point(X, Y));

                // 释放资源
                bmptxt.Dispose();
                bmptxt = null;

                day = LedCommonConst.SolarTermDescriptions[1];
                bmptxt = Foundation.LedGraphics.GetStringToBitmap(day, font, ForeColor);
                // Entry 1 is right-aligned against the element's current Width. With Width 64 and
                // a 20-pixel bitmap it lands at X + 44.
                g.DrawImage(bmptxt, new Point(X + Width - bmptxt.Width, Y));
                // Width shrinks to the drawn bitmap's width. A later call on the same instance
                // right-aligns against 20 and so draws at X + 0.
                Width = bmptxt.Width;

                // 释放资源
                bmptxt.Dispose();
                bmptxt = null;
            }
            else
            {
                // On a term day both entries are joined into one string and drawn in one piece at
                // the left edge.
                day = LedCommonConst.SolarTermDescriptions[2] + LedCommonConst.SolarTermDescriptions[3];
                Bitmap bmptxt = Foundation.LedGraphics.GetStringToBitmap(day, font, ForeColor);
                g.DrawImage(bmptxt, new Point(X, Y));

                // 释放资源
                bmptxt.Dispose();
                bmptxt = null;
            }

            // 释放资源
            g.Dispose();
            g = null;
        }

        /// <summary>
        /// 图片list
        /// </summary>
        /// <param name="height">图片高度</param>
        /// <param name="font">字体名称</param>
        /// <returns>每个表元素的组成图片list</returns>
        public Bitmap[] GetBmpList(int height, Font font)
        {
            // Indices 0 to 3 are the same entries Draw reads, so the table must hold at least
            // four.
            Bitmap[] lstBitmap = new Bitmap[4];

            for (int i = 0; i < lstBitmap.Length; i++)
            {
                // 取得字符的图形
                lstBitmap[i] = GetClipBitmap(LedCommonConst.SolarTermDescriptions[i], height, Y, font);
            }

            return lstBitmap;
        }
    }
}
