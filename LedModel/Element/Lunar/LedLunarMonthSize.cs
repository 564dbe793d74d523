/*
 * Draws whether the lunar month for a date is long or short, using the same leftward shift as the
 * month-name element. The choice between the two LunarMonthSizes entries comes from LedCommon's
 * count of days in the lunar month. GetBmpList clips both entries in table order, matching
 * PageCount = 2.
 */
using System;
using System.Drawing;
using LedModel.Const;
using LedModel.Enum;

namespace LedModel.Element.Lunar
{
    /// <summary>
    /// 农历月名称/大小
    /// </summary>
    [Serializable]
    public class LedLunarMonthSize : Foundation.LedElement
    {
        /// <summary>
        /// Construtor
        /// </summary>
        public LedLunarMonthSize()
        {
            PageCount = 2; // 大小（2）
            DataType = LedElementDataType.Lunar_MonthSize; // 数据类型
        }

        /// <summary>
        /// 画元素
        /// </summary>
        /// <param name="bmp">画板</param>
        /// <param name="dt">日期</param>
        /// <param name="font">字体名称</param>
        /// <param name="lineStyle">农历行分隔方式</param>
        /// <param name="textAlign">文本对齐方式</param>
        public void Draw(Bitmap bmp, DateTime dt, Font font, LedLunarLineStyle lineStyle, LedTextAlign textAlign)
        {
            // 标志位初始化
            int markInit = 0;

            // 如果行分隔方式为多行 并且 对齐方式不为右对齐时
            // 即有可能产生闰月见行时 判断是否为闰月
            if (lineStyle == LedLunarLineStyle.Multiline && textAlign != LedTextAlign.Right)
            {
                // 返回闰月状态
                bool isLeapMonth = Foundation.LedCommon.IsLeapMonth(dt);

                // 如果是闰月则获取相应闰月滚动字幕起笔的偏移量
                // 如果是非闰月则先获得一般滚闰月滚动字幕起笔的偏移量 再做处理
                if (!isLeapMonth)
                {
                    // 选择 闰月
                    string text = LedCommonConst.LunarMonthLeaps[0];
                    // The shift is computed only in a non-leap month with multiline layout and
                    // left or centered alignment. The leap-month text is measured, and the drawn
                    // text moves left by its full width, or by half that width when centered.
                    Bitmap bmpMarkInit = Foundation.LedGraphics.GetStringToBitmap(text, font, ForeColor);
                    if (bmpMarkInit != null)
                    {
                        markInit = -1 * bmpMarkInit.Width;

                        // 如果是居中对现时的 需要特殊处理
                        if (textAlign == LedTextAlign.Center)
                        {
                            // With a 24-pixel leap text the shift is -24 for left alignment and
                            // -12 when centered. Odd widths truncate toward zero.
                            markInit = markInit / 2;
                        }

                        // The measuring bitmap only supplies a width and is disposed immediately.
                        bmpMarkInit.Dispose();
                        bmpMarkInit = null;
                    }
                }
            }

            // 转成 画布
            Graphics g = Graphics.FromImage(bmp);

            // 农历日
            int day = Foundation.LedCommon.GetLunarDaysInMonth(dt);
            // Entry 0 is the default, so a 30-day month keeps it.
            string str = LedCommonConst.LunarMonthSizes[0]; // 大
            // Any count below 30 switches to entry 1. A 29-day month therefore draws the short
            // form.
            if (day < 30)
            {
                str = LedCommonConst.LunarMonthSizes[1]; // 小
            }
            Bitmap bmptxt = Foundation.LedGraphics.GetStringToBitmap(str, font, ForeColor);
            // The shift stays 0 unless the leap-month check above ran and found no leap month.
            g.DrawImage(bmptxt, new Point(X + markInit, Y));

            // 释放资源
            g.Dispose();
            bmptxt.Dispose();
            g = null;
            bmptxt = null;
        }

        /// <summary>
        /// 图片list
        /// </summary>
        /// <param name="height">图片高度</param>
        /// <param name="font">字体名称</param>
        /// <returns>每个表元素的组成图片list</returns>       
        public Bitmap[] GetBmpList(int height, Font font)
        {
            // Index 0 is the long form and index 1 the short form, the same indices Draw picks.
            Bitmap[] lstBitmap = new Bitmap[2];

            for (int i = 0; i < lstBitmap.Length; i++)
            {
                // 取得字符的图形
                lstBitmap[i] = GetClipBitmap(LedCommonConst.LunarMonthSizes[i], height, Y, font);
            }

            return lstBitmap;
        }
    }
}
