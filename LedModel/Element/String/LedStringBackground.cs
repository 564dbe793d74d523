/*
 * Renders a character-zone background element. A label text followed by a zone ID is drawn as a
 * clipped text bitmap inside a canvas the size of the element, and is later encoded as raw
 * character bytes rather than as pixels. Draw must run before ToBmpDataBytes, because Draw stores
 * the ID and encoding that ToBmpDataBytes reads; until then ID is null and the encoding keeps its
 * default. ToLBytes forces compressed format and then patches one byte of the base result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

using LedModel.Foundation;
using LedModel.Const;
using LedModel.Enum;

namespace LedModel.Element.String
{
    /// <summary>
    /// 字符分区背景
    /// </summary>
    public class LedStringBackground : LedElement
    {
        /// <summary>
        /// 文本
        /// </summary>
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// 字符分区ID
        /// </summary>
        private string ID
        {
            get;
            set;
        }

        /// <summary>
        /// 字符编码
        /// </summary>
        private LedStringEncoding StringEncoding
        {
            get;
            set;
        }

        /// <summary>
        /// 构造
        /// </summary>
        public LedStringBackground()
        {
            this.DataType = LedElementDataType.String_Background;

            // Default label; both Draw and ToBmpDataBytes append the zone ID to this text.
            this.Text = "字符分区ID：";
        }

        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="element"></param>
        public override void Copy(LedElement element)
        {
            // Expects element to be a LedStringBackground: any other type leaves s null, and
            // reading s.Text then throws. ID is not copied, so the copy has no ID until its own
            // Draw runs.
            base.Copy(element);
            LedStringBackground s = element as LedStringBackground;
            this.Text = s.Text;
            this.StringEncoding = s.StringEncoding;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (this.Text != null)
            {
                this.Text = null;
            }

            if (this.ID != null)
            {
                this.ID = null;
            }
        }

        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="id"></param>
        /// <param name="stringEncoding"></param>
        /// <param name="lineMode"></param>
        /// <param name="font"></param>
        /// <param name="verticalStretch"></param>
        /// <returns></returns>
        public Bitmap Draw(string id, LedStringEncoding stringEncoding, LedLineMode lineMode, Font font, int verticalStretch)
        {
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(this.BackColor);
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            // The text plus id is rendered to a bitmap clipped to the element height, and that
            // bitmap's size drives the placement below.
            Bitmap bmk = this.GetClipBitmap(this.Text + id, this.Height, font);
            Rectangle rect = new Rectangle(0, 0, bmk.Width, bmk.Height);

            // Horizontal mode pins the text to the left, vertical mode pins it to the top, and
            // Others centres it both ways. Each of these adds verticalStretch above and below the
            // target height, so DrawImage stretches the text vertically. Example: Height 32, a
            // text bitmap 16 high and verticalStretch 2 give a 20-pixel-high rect at y = (32 - 16
            // - 4) / 2 = 6. Any other mode keeps the unscaled rect at the origin.
            switch (lineMode)
            {
                case LedLineMode.HorizontalContinuous:
                    rect = new Rectangle(0, (bmp.Height - bmk.Height - verticalStretch * 2) / 2, bmk.Width, bmk.Height + verticalStretch * 2);
                    break;
                case LedLineMode.VerticalContinuous:
                    rect = new Rectangle((bmp.Width - bmk.Width) / 2, 0, bmk.Width, bmk.Height + verticalStretch * 2);
                    break;
                case LedLineMode.Others:
                    rect = new Rectangle((bmp.Width - bmk.Width) / 2, (bmp.Height - bmk.Height - verticalStretch * 2) / 2, bmk.Width, bmk.Height + verticalStretch * 2);
                    break;
            }
            g.DrawImage(bmk, rect);

            bmk.Dispose();
            bmk = null;
            g.Dispose();
            g = null;
            this.ID = id;
            this.StringEncoding = stringEncoding;
            return bmp;
        }

        /// <summary>
        /// 获取L模组亮度调节数据
        /// </summary>
        /// <returns></returns>
        public override byte[] ToLBytes(LedEdge edge)
        {
            // Set before the base call so the base serialisation runs in compressed format.
            this.DataFormat = LedElementDataFormat.Compression;
            byte[] bytes = base.ToLBytes(edge);
            // When the result has more than three bytes, the byte at index 3 is overwritten with
            // the fixed value 2; shorter or null results pass through unchanged.
            if (bytes != null && bytes.Length > 3)
            {
                int len = 0;
                len += 2;

                bytes[3] = (byte)(len);
            }
            return bytes;
        }

        /// <summary>
        /// 获取BMP数据
        /// </summary>
        /// <param name="bmpList"></param>
        /// <param name="colorMode"></param>
        /// <param name="dataByColumn"></param>
        /// <param name="offset"></param>
        /// <param name="gray"></param>
        /// <param name="isLSeries"></param>
        /// <param name="locationXOffset"></param>
        /// <returns></returns>
        public override byte[] ToBmpDataBytes(Bitmap[] bmpList, LedColorMode colorMode, bool dataByColumn, int offset, int gray, bool isLSeries, int locationXOffset)
        {
            // The bitmap and colour arguments are not used here; the page data is the encoded text
            // itself, and the page length is its byte count.
            this.DataLengthOfPage = 0;

            string str = this.Text + this.ID;
            List<byte> listByte = new List<byte>();
            byte[] bytes = null;

            // Text and ID are concatenated first; a null ID adds nothing, so before Draw only Text
            // is encoded.
            byte[] buffer = LedCommon.StringToBytesByEncoding(str, this.StringEncoding);
            if (buffer != null && buffer.Length > 0)
            {
                listByte.AddRange(buffer);
                Array.Clear(buffer, 0, buffer.Length);
            }
            buffer = null;

            // An empty encoding returns null and leaves DataLengthOfPage at 0; DataOffset is set
            // either way.
            if (listByte.Count > 0)
            {
                this.DataLengthOfPage = listByte.Count;
                bytes = new byte[listByte.Count];
                listByte.CopyTo(bytes, 0);
                listByte.Clear();
            }
            listByte = null;

            this.DataOffset = offset;

            return bytes;
        }
    }
}
