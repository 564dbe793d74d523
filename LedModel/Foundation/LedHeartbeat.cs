/*
 * Holds a control card's status report and decodes it from a received byte buffer. Parse reads a
 * fixed 36-byte layout from the start of the array and fills a new instance's properties in that
 * order.
 */
using System;

namespace LedModel.Foundation
{
    /// <summary>
    /// LED状态数据模型。
    /// </summary>
    [Serializable]
    public class LedHeartbeat
    {
        /// <summary>
        /// 实例化<see cref="LedHeartbeat"/>。
        /// </summary>
        public LedHeartbeat()
        {
            NetworkID = string.Empty;
            OnOffState = 0;
            SignalStrength = 0;
            PlayingItemNo = 0;
        }

        /// <summary>
        /// 获取或设置控制卡的串号。
        /// </summary>
        public string NetworkID { get; set; }

        /// <summary>
        /// 获取或设置开关屏状态。
        /// </summary>
        public byte OnOffState { get; set; }

        /// <summary>
        /// 获取或设置信号强度。
        /// </summary>
        public byte SignalStrength { get; set; }

        /// <summary>
        /// 获取或设置表示当前正在播放的素材序号。
        /// </summary>
        public int PlayingItemNo { get; set; }

        /// <summary>
        /// The array must hold at least 36 bytes, or indexing throws IndexOutOfRangeException.
        /// </summary>
        public static LedHeartbeat Parse(byte[] bytes)
        {
            LedHeartbeat model = new LedHeartbeat();
            int offset = 0;
            byte[] cardSN = new byte[32];
            int lastIndex = -1;
            // The serial occupies a fixed 32-byte field: copying stops at the first zero byte, and
            // if none occurs all 32 bytes are taken.
            for (int i = 0; i < 32; i++)
			{
                if (bytes[offset + i] == 0)
                {
                    break;
                }
                cardSN[i] = bytes[offset + i];
                lastIndex = i;
			}
            if (lastIndex > 0)
            {
                model.NetworkID = System.Text.Encoding.UTF8.GetString(cardSN, 0, lastIndex + 1);
            }
            // The offset advances by the whole field wherever the zero byte was, so the next
            // fields sit at fixed positions 32, 33 and 34.
            offset += 32;

            model.OnOffState = bytes[offset];
            offset += 1;

            model.SignalStrength = bytes[offset];
            offset += 1;

            // Two bytes, low byte first: 0x2C, 0x01 give 44 + 256 = 300.
            model.PlayingItemNo = bytes[offset] + (bytes[offset + 1] << 8);
            return model;
        }
    }
}
