/*
 * Holds three byte blocks and counts how many frames of LedCommunicationConst.FrameLength the
 * start and bitmap blocks need, plus one extra frame. Dispose zeroes all three blocks and drops
 * them.
 */
using System;
using LedModel.Const;

namespace LedModel.Data
{
    [Serializable]
    public class ProcessStringLibrary
    {
        public ProcessStringLibrary()
        {
            this.PanelBytes = null;
            this.StartBytes = null;
            this.BmpDataBytes = null;
        }

        /// <summary>
        /// Takes no part in the frame count.
        /// </summary>
        public byte[] PanelBytes
        {
            get;
            set;
        }
        public byte[] StartBytes
        {
            get;
            set;
        }
        public byte[] BmpDataBytes
        {
            get;
            set;
        }
        /// <summary>
        /// 获取帧数量
        /// </summary>
        /// <returns></returns>
        public int GetBytesFrame()
        {
            int iRes = 0;

            int iSelectLength = LedCommunicationConst.FrameLength;

            if (this.StartBytes != null)
            {
                // Uses a ceiling division per block. With a length of 512, a 600-byte StartBytes
                // and a 512-byte BmpDataBytes give 2 + 1 = 3 frames, which becomes 4 after the
                // extra frame below.
                iRes += this.StartBytes.Length / iSelectLength + (this.StartBytes.Length % iSelectLength == 0 ? 0 : 1);
            }
            if (this.BmpDataBytes != null)
            {
                iRes += this.BmpDataBytes.Length / iSelectLength + (this.BmpDataBytes.Length % iSelectLength == 0 ? 0 : 1);
            }

            // The extra frame is added only when some data frame was counted; null or empty blocks
            // give 0 in total.
            if (iRes > 0)
            {
                iRes += 1;
            }

            return iRes;
        }

        /// <summary>
        /// Non-empty arrays are zeroed and then set to null; empty arrays stay assigned.
        /// </summary>
        public void Dispose()
        {
            if (this.PanelBytes != null && this.PanelBytes.Length > 0)
            {
                Array.Clear(this.PanelBytes, 0, this.PanelBytes.Length);
                this.PanelBytes = null;
            }
            if (this.StartBytes != null && this.StartBytes.Length > 0)
            {
                Array.Clear(this.StartBytes, 0, this.StartBytes.Length);
                this.StartBytes = null;
            }
            if (this.BmpDataBytes != null && this.BmpDataBytes.Length > 0)
            {
                Array.Clear(this.BmpDataBytes, 0, this.BmpDataBytes.Length);
                this.BmpDataBytes = null;
            }
        }
    }
}
