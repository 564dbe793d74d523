/*
 * Draws the leap-month marker text only when the date falls in a lunar leap month, and supplies
 * its single image. Draw asks LedCommon for the leap state and, only if it is set, renders entry 0
 * of LunarMonthLeaps at (X, Y). In any other month the bitmap is left untouched and no Graphics
 * object is created. GetBmpList returns a one-element array clipped from that same entry. Unlike
 * the other lunar elements, the constructor sets only DataType.
 */
using System;
using System.Drawing;
using LedModel.Const;
using LedModel.Enum;

namespace LedModel.Element.Lunar
{
    /// <summary>
    /// 农历闰月
    /// </summary>
    [Serializable]
    public class LedLunarMonthLeap : Foundation.LedElement
    {
        /// <summary>
        /// Construtor
        /// </summary>
        public LedLunarMonthLeap()
        {
            DataType = LedElementDataType.Lunar_MonthLeap; // 数据类型
        }

        /// <summary>
        /// 画元素
        /// </summary>
        /// <param name="bmp">画板</param>
        /// <param name="dt">日期</param>
        /// <param name="font">字体名称</param>
        public void Draw(Bitmap bmp, DateTime dt, Font font)
        {
            // 获取闰月状态
            bool isLeapMonth = Foundation.LedCommon.IsLeapMonth(dt);

            // 非闰月不需要画
            if (isLeapMonth)
            {
                // 转成 画布
                Graphics g = Graphics.FromImage(bmp);

                // 农历闰月
                string month = LedCommonConst.LunarMonthLeaps[0];
                Bitmap bmptxt = Foundation.LedGraphics.GetStringToBitmap(month, font, ForeColor);
                g.DrawImage(bmptxt, new Point(X, Y));

                // 释放资源
                g.Dispose();
                bmptxt.Dispose();
                g = null;
                bmptxt = null;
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
            // There is one image, so only entry 0 of LunarMonthLeaps is read, the same text Draw
            // uses.
            Bitmap[] lstBitmap = new Bitmap[1];

            for (int i = 0; i < lstBitmap.Length; i++)
            {
                // 取得字符的图形
                lstBitmap[i] = GetClipBitmap(LedCommonConst.LunarMonthLeaps[i], height, Y, font);
            }

            return lstBitmap;
        }
    }
}
