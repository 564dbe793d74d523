/*
 * Turns one GBK code into the bitmap data bytes for a single fixed-size character cell. The code
 * is split into two bytes and decoded with the GBK encoding. The resulting character is drawn in
 * red onto a black cell of the given size, centred, with optional vertical stretch. The cell is
 * then clipped and converted by LedGraphics.GetBmpDataBytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using LedModel.Foundation;
using LedModel.Const;

namespace LedModel.Encoding
{
    [Serializable()]
    public class LedEncodingGBK : LedEncoding
    {
        public LedEncodingGBK()
        {
            this.StartAddress = 0XA1A1; // 第一个可用的GBK编码
            this.EndAddress = 0XFEFE;   // 最后一个可用的GBK编码

        }
        /// <summary>
        /// 获取GBK编码表中对应的字库数据
        /// </summary>
        /// <param name="code">GBK编码</param>
        /// <param name="font">字体</param>
        /// <param name="size">一个字符占据屏幕的大小</param>
        /// <param name="verticalStretch">竖直方向80%空间下挤压值</param>
        /// <param name="couplet">是否开启对联显示</param>
        /// <returns></returns>
        public override byte[] GetBmpDataBytes(int code, Font font, Size size, int verticalStretch, bool couplet)
        {
            // High byte first, e.g. 0xB0A1 becomes 176 then 161.
            byte[] codeBytes = new byte[] { (byte)(code >> 8 & 0xFF), (byte)(code & 0xFF) };
            // Null is returned only when both bytes are low: 0xB0A0 gives 176 and 160 and returns
            // null, while 0xF7A0 gives 247 and 160 and continues.
            if (codeBytes[0] < 247 && codeBytes[1] < 161)
            {
                return null;
            }

            List<byte> listByte = new List<byte>();
            byte[] resultArray = null;
            String str = System.Text.Encoding.GetEncoding("GBK").GetString(codeBytes);
            // The couplet path renders against the cell size; otherwise the character is rendered
            // at its natural size.
            Bitmap bmp = couplet ? LedGraphics.GetStringToBitmap(str, font, size, LedColorConst.Black, LedColorConst.Red, true) : LedGraphics.GetStringToBitmap(str, font, LedColorConst.Red);
            Bitmap bmpTemp = new Bitmap(size.Width, size.Height);

            Graphics gp = Graphics.FromImage(bmpTemp);
            gp.Clear(LedColorConst.Black);
            // Centred horizontally; the glyph is drawn 2*verticalStretch taller and shifted up by
            // verticalStretch. For a 16-high cell, a 14-high glyph and stretch 1: y = (16-14-2)/2
            // = 0, height 16.
            gp.DrawImage(bmp, new Rectangle((bmpTemp.Width - bmp.Width) / 2, (bmpTemp.Height - bmp.Height - verticalStretch * 2) / 2, bmp.Width, bmp.Height + verticalStretch * 2));
            IList<byte> bytes = LedGraphics.GetBmpDataBytes(LedGraphics.ClipBitmap(bmpTemp, size), LedColorConst.Red, 1, false, true, 0);
            if (null != bytes && bytes.Count > 0)
            {
                listByte.AddRange(bytes);
                bytes.Clear();
            }
            // With no bytes produced, an empty array is returned rather than null.
            resultArray = new byte[listByte.Count];
            listByte.CopyTo(resultArray, 0);
            listByte.Clear();

            listByte = null;

            gp.Dispose();
            gp = null;
            bmpTemp.Dispose();
            bmpTemp = null;
            bmp.Dispose();
            bmp = null;
            return resultArray;
        }

    }
}
