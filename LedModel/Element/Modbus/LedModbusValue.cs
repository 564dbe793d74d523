/*
 * Renders a numeric Modbus element as a placeholder string of zeros, plus a leading "+" when
 * signed. The number of zeros comes from valueType. GetBmp builds this placeholder and turns it
 * into a bitmap through the inherited GetClipBitmap. Draw paints that bitmap at X,Y onto a base
 * image. GetDrawSize measures it and also stores a per-character Width and the Height. GetBmpList
 * renders each single glyph the value can show, as separate bitmaps.
 */
using System;
using LedModel.Element.Basic;
using LedModel.Enum;
using System.Drawing;

namespace LedModel.Element.Modbus
{
    public class LedModbusValue : LedModel.Element.Modbus.LedEModbus
    {
        #region 类变量
        /// <summary>
        /// 数值范围确定值
        /// </summary>
        public static string[] ValueTypeStrlist = {"0", "00", "000", "0000", "00000", "000000" };
        //数值范围
        public int valueType;
        //字节数
        public int valueBytes;
        //是否有符号
        public bool signed;
        #endregion

        #region 构造函数
        public LedModbusValue()
            : base()
        {
            PageCount = 10;
            // Default placeholder is "00", two digits.
            valueType = 1;
            valueBytes = 1;
            signed = false;
            IdenticalCount = 2;
            this.DataType = LedElementDataType.Modbus_Value;
        }
        #endregion

        #region 类方法

        /// <summary>
        /// 绘制元素
        /// </summary>
        /// <param name="bmp">基底图片</param>
        /// <param name="height">绘制高度</param>
        /// <param name="font">元素字体</param>
        public void Draw(Bitmap bmp, int height, Font font)
        {
            Graphics gp = Graphics.FromImage(bmp);
            Bitmap bmpReal = GetBmp(height, font);
            gp.DrawImage(bmpReal, new Point(X, Y));
            gp.Dispose();
            bmpReal.Dispose();

            gp = null;
            bmpReal = null;
        }
        public System.Drawing.Size GetDrawSize(int height, System.Drawing.Font font)
        {
            Size s = new System.Drawing.Size(0, 0);
            Bitmap bmpReal = GetBmp(height, font);
            // A 1x1 result counts as nothing rendered, so the returned size stays 0x0.
            if (bmpReal.Size != new Size(1, 1))
            {
                s = bmpReal.Size;
            }
            String strclock;
            if (signed)
            {
                strclock = "+" + ValueTypeStrlist[valueType];
            }
            else
            {
                strclock = ValueTypeStrlist[valueType];
            }

            // Per-character width, truncated: signed with valueType 2 gives "+000", so an
            // 80-pixel-wide bitmap yields Width 20. This is set even when the returned size is
            // 0x0.
            Width = bmpReal.Width / strclock.Length;
            Height = bmpReal.Height;

            bmpReal.Dispose();
            bmpReal = null;

            return s;
        }
        /// <summary>
        /// 获取所有图片并返回图片数组
        /// </summary>
        /// <param name="height"></param>
        /// <param name="font"></param>
        /// <returns></returns>
        public Bitmap[] GetBmpList(int height, Font font)
        {
            // Fixed layout: digits 0-9 at indexes 0-9, then "+" at 10, "-" at 11 and "." at 12.
            Bitmap[] bmpList = new Bitmap[13];
            int k = 0;
            for (k = 0; k < 10; k++)
            {
                bmpList[k] = GetClipBitmap(((k % 10)).ToString(), height, font);
            }
            // The loop leaves k at 10.
            bmpList[k] = GetClipBitmap("+", height, font);
            k++;
            bmpList[k] = GetClipBitmap("-", height, font);
            k++;
            bmpList[k] = GetClipBitmap(".", height, font);
            return bmpList;
        }
        /// <summary>
        /// 获取文字图片
        /// </summary>
        /// <param name="height"></param>
        /// <param name="font"></param>
        /// <returns></returns>
        private Bitmap GetBmp(int height, Font font)
        {
            // Builds the same placeholder as GetDrawSize, whose Width division depends on this
            // string's length, so both must change together.
            String strclock;
            if (signed)
            {
                strclock = "+" + ValueTypeStrlist[valueType];
            }
            else
            {
                strclock = ValueTypeStrlist[valueType];
            }
            return GetClipBitmap(strclock, height, font);

        }
        #endregion
    }
}
