/*
 * Serialises the page bitmaps of a weather element. In compressed format each page is converted to
 * device bytes, compressed, and padded with zeros to the length of the largest page, so all pages
 * share one fixed stride. Other formats fall back to the base serialiser. The horizontal location
 * offset is kept only for the weather background type and is zero for every other weather element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;

using LedModel.Attribute;
using LedModel.Const;
using LedModel.Converter;
using LedModel.Enum;
using LedModel.Foundation;
using LedModel.Json;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 天气元素
    /// </summary>
    public class LedEWeather : LedElement
    {
        /// <summary>
        /// 构造
        /// </summary>
        public LedEWeather()
        {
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
            this.DataLengthOfPage = 0;

            byte[] bytes = null;

            if (this.DataType != LedElementDataType.Weather_Background)
            {
                locationXOffset = 0;
            }

            if (this.DataFormat == LedElementDataFormat.Compression)
            {
                List<byte> listByte = new List<byte>();
                if (bmpList != null && bmpList.Length > 0)
                {
                    IList<byte[]> list = new List<byte[]>();

                    IList<byte> lists = new List<byte>();
                    for (int i = 0; i < bmpList.Length; i++)
                    {
                        // Pixel bytes are built with the element's own Gray property; the gray
                        // argument is only passed on in the uncompressed branch.
                        lists = LedGraphics.GetBmpDataBytes(bmpList[i], colorMode, this.Gray, dataByColumn, isLSeries, locationXOffset);
                        // A page that yields no bytes is skipped, so the output can hold fewer
                        // pages than bmpList.
                        if (lists != null && lists.Count > 0)
                        {
                            byte[] bus = new byte[lists.Count];
                            lists.CopyTo(bus, 0);
                            // Each page is compressed using its own width and height, and
                            // DataLengthOfPage keeps the largest compressed length seen.
                            byte[] bys = LedCommon.DataCompression(bus, bmpList[i].Width, bmpList[i].Height);
                            list.Add(bys);
                            if (this.DataLengthOfPage < bys.Length)
                            {
                                this.DataLengthOfPage = bys.Length;
                            }
                            Array.Clear(bus, 0, bus.Length);
                            bus = null;
                            lists.Clear();
                        }
                    }
                    lists = null;

                    // This second pass pads every page to DataLengthOfPage, so page i starts at i
                    // × DataLengthOfPage. Example: compressed lengths 5 and 8 give a stride of 8
                    // and a 16-byte result, with the first page followed by three zero bytes.
                    for (int i = 0; i < list.Count; i++)
                    {
                        byte[] bys = list[i];
                        if (bys != null && bys.Length > 0)
                        {
                            for (int j = 0; j < this.DataLengthOfPage; j++)
                            {
                                if (j < bys.Length)
                                {
                                    listByte.Add(bys[j]);
                                }
                                else
                                {
                                    listByte.Add(0);
                                }
                            }
                            Array.Clear(bys, 0, bys.Length);
                            bys = null;
                        }
                    }
                    list.Clear();
                    list = null;
                }
                this.DataOffset = offset;
                // A null or empty bmpList still yields a zero-length array rather than null, with
                // DataLengthOfPage at 0.
                bytes = new byte[listByte.Count];
                listByte.CopyTo(bytes, 0);
                listByte.Clear();
                listByte = null;
            }
            else
            {
                bytes = base.ToBmpDataBytes(bmpList, colorMode, dataByColumn, offset, gray, isLSeries, locationXOffset);
            }

            return bytes;
        }
    }
}
