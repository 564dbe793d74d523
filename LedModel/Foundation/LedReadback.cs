/*
 * Decodes a readback status block into total frames, frame length and data length. It reads a
 * fixed 10-byte little-endian layout from the start of the array.
 */
using System;

namespace LedModel.Foundation
{
    /// <summary>
    /// LED回读数据模型。
    /// </summary>
    [Serializable]
    public class LedReadback
    {
        /// <summary>
        /// 实例化<see cref="LedReadback"/>。
        /// </summary>
        public LedReadback()
        {
            TotalFrames = 0;
            FrameLength = 0;
            DataLength = 0;
        }

        /// <summary>
        /// 获取或设置接收总帧数。
        /// </summary>
        public int TotalFrames { get; set; }

        /// <summary>
        /// 获取或设置总帧长度。
        /// </summary>
        public int FrameLength { get; set; }

        /// <summary>
        /// 获取或设置数据长度。
        /// </summary>
        public int DataLength { get; set; }

        public static LedReadback Parse(byte[] bytes)
        {
            LedReadback model = new LedReadback();
            int offset = 0;
            // Four bytes, least significant first: 0x10, 0x27, 0x00, 0x00 give 16 + 39*256 =
            // 10000. A top byte of 0x80 or more yields a negative int.
            model.TotalFrames = bytes[offset] + (bytes[offset + 1] << 8) + (bytes[offset + 2] << 16) + (bytes[offset + 3] << 24);
            offset += 4;
            // Two bytes, low byte first, so the value ranges from 0 to 65535.
            model.FrameLength = bytes[offset] + (bytes[offset + 1] << 8);
            offset += 2;
            // Read from offset 6, in the same four-byte order as TotalFrames.
            model.DataLength = bytes[offset] + (bytes[offset + 1] << 8) + (bytes[offset + 2] << 16) + (bytes[offset + 3] << 24);
            return model;
        }
    }
}
