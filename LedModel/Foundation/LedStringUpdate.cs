/*
 * Holds one text-segment update and serializes it as encoding, save mode, segment index, a colour
 * bit mask, a 2-byte length and then the text encoded with the chosen encoding.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LedModel.Foundation
{
    /// <summary>
    /// 串的收信
    /// </summary>
    [Serializable]
    public class LedStringUpdate
    {
        /// <summary>
        /// 串行Id
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 字符编码
        /// </summary>
        public LedModel.Enum.LedStringEncoding StringEncoding { get; set; }

        /// <summary>
        /// 保存方式
        /// 0保存，1发送保存
        /// </summary>
        public LedModel.Enum.LedStringDisplayWay StringDisplayWay { get; set; }

        /// <summary>
        /// 第几段串
        /// </summary>
        public byte Index { get; set; }

        /// <summary>
        /// 前景色
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// 字符长度
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public LedStringUpdate()
        {
            ID = string.Empty;
            StringEncoding = Enum.LedStringEncoding.GB2312;
            StringDisplayWay = Enum.LedStringDisplayWay.Save;
            Index = 0;
            ForeColor = LedModel.Const.LedColorConst.Red;
            Length = 0;
            Text = string.Empty;
        }

        /// <summary>
        /// 转换为字系数组
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {

            List<byte> pBytes = new List<byte>();
            byte[] bytes = null;
            pBytes.Add((byte)this.StringEncoding);
            pBytes.Add((byte)this.StringDisplayWay);
            pBytes.Add(this.Index);
            // A channel counts only when it is exactly 255. For example, red (255,0,0) gives 0x01,
            // yellow (255,255,0) gives 0x03, and (200,0,0) gives 0.
            byte colorBits = 0;
            if (ForeColor.R == 255) { colorBits += 0x01; }
            if (ForeColor.G == 255) { colorBits += 0x02; }
            if (ForeColor.B == 255) { colorBits += 0x04; }
            pBytes.Add(colorBits);
            //以字节为单位
            pBytes.Add((byte)((this.Length * 2) & 0xFF));
            pBytes.Add((byte)(((this.Length * 2) >> 8) & 0xFF));
            byte[] bs = LedService.LedCommon.StringToBytesByEncoding(this.Text, this.StringEncoding);

            // A null or empty encoding result adds no text bytes, leaving only the 6-byte header.
            if (bs != null && bs.Length > 0)
            {
                pBytes.AddRange(bs);
                System.Array.Clear(bs, 0, bs.Length);
            }
            bs = null;
            bytes = new byte[pBytes.Count];
            pBytes.CopyTo(bytes, 0);
            pBytes.Clear();
            pBytes = null;
            return bytes;
        }
    }
}
