/*
 * Holds the byte blocks for one send operation and derives from them a total payload size and a
 * frame count. GetBytesLength and GetBytesFrame read the same properties separately and change
 * none of them. Both parse each ItemLBytes entry the same way: its first four bytes are a
 * little-endian length that decides how many leading header bytes are left out. Dispose zeroes the
 * arrays it handles and then drops them, so read the sizes before calling it.
 */
using System;
using System.Collections.Generic;
using LedModel.Const;

namespace LedModel.Data
{
    [Serializable]
    public class Process
    {
        /// <summary>
        /// Starts every block at null. The counting methods treat null as contributing nothing.
        /// </summary>
        public Process()
        {
            this.PanelBytes = null;
            this.ScanTypeBytes = null;
            this.ItemBytes = null;
            this.BmpDataBytes = null;
            this.ReadbackBytes = null;
            this.ItemLBytes = null;
            this.ItemTimerLBytes = null;
        }

        public byte[] PanelBytes
        {
            get;
            set;
        }
        /// <summary>
        /// Takes no part in the size or frame counts below.
        /// </summary>
        public IList<byte[]> ScanTypeBytes
        {
            get;
            set;
        }
        public byte[] ItemBytes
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
        /// Counts toward the frame count only, adding two extra frames. GetBytesLength leaves it
        /// out.
        /// </summary>
        public byte[] ReadbackBytes
        {
            get;
            set;
        }
        /// <summary>
        /// Each entry must hold at least four bytes. Bytes 0-3 give a little-endian length. The
        /// counts skip those four bytes, plus four more when the entry is longer than that length
        /// plus four.
        /// </summary>
        public IList<byte[]> ItemLBytes
        {
            get;
            set;
        }
        /// <summary>
        /// Only Dispose uses it here. Neither count includes it.
        /// </summary>
        public byte[] ItemStartLBytes
        {
            get;
            set;
        }
        public byte[] ItemTimerLBytes
        {
            get;
            set;
        }

        /// <summary>
        /// 获取总字节长度
        /// </summary>
        /// <returns></returns>
        public int GetBytesLength()
        {
            // Sums PanelBytes, ItemBytes, BmpDataBytes, each ItemLBytes entry minus its header
            // bytes, and ItemTimerLBytes.
            int iRes = 0;

            if (this.PanelBytes != null)
            {
                iRes += this.PanelBytes.Length;
            }
            if (this.ItemBytes != null)
            {
                iRes += this.ItemBytes.Length;
            }
            if (this.BmpDataBytes != null)
            {
                iRes += this.BmpDataBytes.Length;
            }
            if (this.ItemLBytes != null)
            {
                for (int i = 0; i < this.ItemLBytes.Count; i++)
                {
                    int iOutputIndexBytes = 4;

                    byte[] byTemp = this.ItemLBytes[i];
                    int iBackgroundLength = byTemp[0] + (byTemp[1] << 8) + (byTemp[2] << 16) + (byTemp[3] << 24);
                    // Example: a 110-byte entry whose first four bytes read 100 gives 110 > 104,
                    // so 8 bytes are skipped and 102 are counted. A 104-byte entry with the same
                    // header counts 100.
                    if (byTemp.Length > iBackgroundLength + iOutputIndexBytes)
                    {
                        iOutputIndexBytes += 4;
                    }

                    iRes += this.ItemLBytes[i].Length - iOutputIndexBytes;
                }
            }
            if (this.ItemTimerLBytes != null)
            {
                iRes += this.ItemTimerLBytes.Length;
            }

            return iRes;
        }

        /// <summary>
        /// 获取帧数量
        /// </summary>
        /// <returns></returns>
        public int GetBytesFrame()
        {
            int iRes = 0;

            // Each block's frame count is a ceiling division by this length. With a length of 512,
            // a 1000-byte array gives 1 + 1 = 2 frames and a 1024-byte array gives exactly 2.
            // PanelBytes adds no frames.
            int iSelectLength = LedCommunicationConst.FrameLength;

            if (this.ItemBytes != null)
            {
                iRes += this.ItemBytes.Length / iSelectLength + (this.ItemBytes.Length % iSelectLength == 0 ? 0 : 1);
            }
            if (this.BmpDataBytes != null)
            {
                iRes += this.BmpDataBytes.Length / iSelectLength + (this.BmpDataBytes.Length % iSelectLength == 0 ? 0 : 1);
            }
            if (this.ItemLBytes != null)
            {
                for (int i = 0; i < this.ItemLBytes.Count; i++)
                {
                    // Each ItemLBytes entry costs one frame beyond its payload frames, so an entry
                    // with an empty payload still counts 1.
                    iRes += 1;
                    int iOutputIndexBytes = 4;

                    byte[] byTemp = this.ItemLBytes[i];
                    int iBackgroundLength = byTemp[0] + (byTemp[1] << 8) + (byTemp[2] << 16) + (byTemp[3] << 24);
                    if (byTemp.Length > iBackgroundLength + iOutputIndexBytes)
                    {
                        iOutputIndexBytes += 4;
                    }

                    int iLength = this.ItemLBytes[i].Length - iOutputIndexBytes;
                    iRes += iLength / iSelectLength + (iLength % iSelectLength == 0 ? 0 : 1);
                }
            }
            if (this.ItemTimerLBytes != null)
            {
                iRes += this.ItemTimerLBytes.Length / iSelectLength + (this.ItemTimerLBytes.Length % iSelectLength == 0 ? 0 : 1);
            }

            // The three extra frames are added only when some payload frame was counted, so an
            // object with nothing set gives 0.
            if (iRes > 0)
            {
                iRes += 3;
            }
            // This check comes after the extra frames above. A non-empty ReadbackBytes therefore
            // adds its own frames plus two even when nothing else is set, while an empty array
            // adds nothing.
            if (this.ReadbackBytes != null && this.ReadbackBytes.Length > 0)
            {
                iRes += this.ReadbackBytes.Length / iSelectLength + (this.ReadbackBytes.Length % iSelectLength == 0 ? 0 : 1);
                iRes += 2;
            }

            return iRes;
        }

        /// <summary>
        /// Only non-empty arrays are zeroed and set to null; zero-length arrays stay assigned.
        /// ItemLBytes entries are zeroed one by one, and the list is emptied before being dropped.
        /// Derived classes can extend this cleanup because the method is virtual.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.PanelBytes != null && this.PanelBytes.Length > 0)
            {
                Array.Clear(this.PanelBytes, 0, this.PanelBytes.Length);
                this.PanelBytes = null;
            }
            if (this.ItemBytes != null && this.ItemBytes.Length > 0)
            {
                Array.Clear(this.ItemBytes, 0, this.ItemBytes.Length);
                this.ItemBytes = null;
            }
            if (this.BmpDataBytes != null && this.BmpDataBytes.Length > 0)
            {
                Array.Clear(this.BmpDataBytes, 0, this.BmpDataBytes.Length);
                this.BmpDataBytes = null;
            }
            if (this.ItemLBytes != null && this.ItemLBytes.Count > 0)
            {
                for (int i = 0; i < this.ItemLBytes.Count; i++)
                {
                    Array.Clear(this.ItemLBytes[i], 0, this.ItemLBytes[i].Length);
                }
                this.ItemLBytes.Clear();
                this.ItemLBytes = null;
            }
            if (this.ItemStartLBytes != null && this.ItemStartLBytes.Length > 0)
            {
                Array.Clear(this.ItemStartLBytes, 0, this.ItemStartLBytes.Length);
                this.ItemStartLBytes = null;
            }
            if (this.ItemTimerLBytes != null && this.ItemTimerLBytes.Length > 0)
            {
                Array.Clear(this.ItemTimerLBytes, 0, this.ItemTimerLBytes.Length);
                this.ItemTimerLBytes = null;
            }
        }
    }
}
