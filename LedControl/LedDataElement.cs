/*
 * Represents one element of an LED program and turns it into two byte blocks, a fixed parameter
 * record from GetParam and concatenated pixel data from GetData. Its pages are either bitmaps held
 * in memory or pages read one at a time from a file, and the constructor used decides which. Both
 * methods branch on whether bitmapList is null to pick the page count and the page source.
 * isColorful doubles coordinates and sizes in the record and selects the colorful converter for
 * pixel data. An edge in use shifts positions by its height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LedCommon;
using LedGraphics;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Imaging;
namespace LedControl
{
    [Serializable]
    public class LedDataElement
    {
        /// <summary>
        /// Null means file mode, where pages are read from fileName in GetData; non-null means
        /// every page is already in memory.
        /// </summary>
        Bitmap[] bitmapList;
        /// <summary>
        /// 区域内相对 X
        /// </summary>
        int subareaX;
        /// <summary>
        /// 区域内相对 Y
        /// </summary>
        int subareaY;
        /// <summary>
        /// w and h come from the first bitmap in bitmap mode, or from size in file mode.
        /// </summary>
        int x, y, w, h;
        int type;
        Size size;
        /// <summary>
        /// Used only in file mode; in bitmap mode the page count is the array length.
        /// </summary>
        int totalPage;

        public Bitmap[] BitmapList
        {
            get { return bitmapList; }
            set { bitmapList = value; }
        }
        public int SubareaX { get => subareaX; set => subareaX = value; }
        public int SubareaY { get => subareaY; set => subareaY = value; }
        public int X { get => x; set => x = value; }
        public int Y { get => y; set => y = value; }
        public int W { get => w; set => w = value; }
        public int H { get => h; set => h = value; }
        public int Type { get => type; set => type = value; }

        /// <summary>
        /// 相同元素的数量
        /// </summary>
        public int SameElementNum { get => sameElementNum; set => sameElementNum = value; }

        /// <summary>
        /// 相同元素的数量
        /// </summary>
        int sameElementNum = 1;
        /// <summary>
        /// 文件名(用于读取uc文件的方法)
        /// </summary>
        string fileName = "";
        /// <summary>
        /// 图文框边框信息
        /// </summary>
        LedEdgeData edge;
        /// <summary>
        /// 是否按照列取数据
        /// </summary>
        bool getDataByCol = false;

        /// <summary>
        /// 构造函数，用于构造有图像头元素（显示方式为有图像头）
        /// </summary>
        /// <param name="pX">x坐标</param>
        /// <param name="pY">y坐标</param>
        /// <param name="pType">元素类型</param>
        /// <param name="pBitmapList">位图序列</param>
        /// <param name="pSameElementNum"></param>
        public LedDataElement(int pX, int pY, int pType, Bitmap[] pBitmapList, int pSameElementNum, LedEdgeData pEdge, bool byCol, int pSubareaX, int pSubareaY)
        {
            edge = pEdge;
            x = pX;
            y = pY;
            subareaX = pSubareaX;
            subareaY = pSubareaY;
            // Only y is clamped to 0, so a negative x is kept as given.
            if (y < 0)
            {
                y = 0;
            }
            type = pType;
            this.sameElementNum = pSameElementNum;
            if (pBitmapList != null)
            {
                // This may replace entries of the caller's array with padded copies, so w is the
                // widest width; an empty array throws at index 0.
                CheckElementSize(pBitmapList);
                bitmapList = pBitmapList;
                w = pBitmapList[0].Width;
                h = pBitmapList[0].Height;
            }
            else
            {
                pBitmapList = null;
            }
            getDataByCol = byCol;
        }

        /// <summary>
        /// 构造函数，用于构造有图像头元素（显示方式为没有图像头）
        /// </summary>
        /// <param name="pX">x坐标</param>
        /// <param name="pY">y坐标</param>
        /// <param name="pType">元素类型</param>
        /// <param name="pFileName">存储元素的文件</param>
        /// <param name="pSameElementNum"></param>
        /// <param name="pPageCount">元素所占页数</param>
        public LedDataElement(int pX, int pY, int pType, string pFileName, int pSameElementNum, LedEdgeData pEdge, Size pSize, int pPageCount, bool byCol, int pSubareaX, int pSubareaY)
        {
            edge = pEdge;
            x = pX;
            y = pY;
            subareaX = pSubareaX;
            subareaY = pSubareaY;
            if (y < 0)
            {
                y = 0;
            }
            type = pType;
            this.sameElementNum = pSameElementNum;
            bitmapList = null;
            fileName = pFileName;
            size = pSize;
            totalPage = pPageCount;
            getDataByCol = byCol;
            // GetData asks the file reader for each page at this same size, so the record and the
            // pixel data agree.
            w = size.Width;
            h = size.Height;
        }

        /// <summary>
        /// 检查图像序列中所有图像的尺寸是否一致，若不一致
        /// 取最大值，然后将所有图像扩大至最大尺寸
        /// </summary>
        /// <param name="pBitmapList"></param>
        static void CheckElementSize(Bitmap[] pBitmapList)
        {
            //检查
            int width = pBitmapList[0].Width, maxWidth = pBitmapList[0].Width, height = pBitmapList[0].Height;
            // Only widths are compared, and heights are never checked; every padded copy takes the
            // first bitmap's height.
            bool isSizeErr = false;
            foreach (Bitmap tempBitmap in pBitmapList)
            {
                if (tempBitmap.Width != width)
                {
                    isSizeErr = true;
                }
                if (tempBitmap.Width > maxWidth)
                {
                    maxWidth = tempBitmap.Width;
                }
            }
            //调整
            if (isSizeErr)
            {
                for (int i = 0; i < pBitmapList.Length; i++)
                {
                    Bitmap tempBitmap = pBitmapList[i];
                    if (tempBitmap.Width != maxWidth)
                    {
                        // Example: with widths 30 and 40, a 30-wide bitmap is drawn into a new
                        // 40-wide one at x = (40-30)/2 = 5, so it is centred horizontally.
                        Bitmap newBitmap = new Bitmap(maxWidth, height);
                        Graphics g = Graphics.FromImage(newBitmap);
                        g.DrawImage(tempBitmap, new Point((maxWidth - tempBitmap.Width) / 2, 0));
                        g.Dispose();
                        pBitmapList[i] = newBitmap;
                    }
                }
            }
        }

        /// <summary>
        /// 获取节目单中与该元素相关的参数
        /// </summary>
        /// <returns></returns>
        public byte[] GetParam(bool isColorful = false)
        {
            // Builds a fixed 21-byte record: 21, two zeros, page count, 1, X, Y, W, H (each 16-bit
            // little-endian), type, 0, sameElementNum, four zeros.
            IList<byte> result = new List<byte>();
            result.Add((byte)21);
            result.Add(0); result.Add(0);
            if (bitmapList == null)
            {
                // The count is written as its low 16 bits, so counts above 65535 wrap.
                result.Add((byte)(totalPage & 0xff));
                result.Add((byte)((totalPage >> 8) & 0xff));
            }
            else
            {
                result.Add((byte)(bitmapList.Length & 0xff));
                result.Add((byte)((bitmapList.Length >> 8) & 0xff));
            }
            result.Add((byte)1);
            if (edge.IsUseEdge)
            {
                // Example: with x=10, edge height 2 and colour on, this gives (10+2)*2 = 24,
                // written as bytes 24, 0.
                int actureX = isColorful ? (x + edge.Height) * 2 : (x + edge.Height);
                int actureY = isColorful ? (y + edge.Height) * 2 : (y + edge.Height);

                result.Add((byte)(actureX & 0xff));
                result.Add((byte)((actureX >> 8) & 0xff));
                result.Add((byte)(actureY & 0xff));
                result.Add((byte)((actureY >> 8) & 0xff));
            }
            else
            {
                int actureX = isColorful ? (x) * 2 : (x);
                int actureY = isColorful ? (y) * 2 : (y);

                result.Add((byte)(actureX & 0xff));
                result.Add((byte)((actureX >> 8) & 0xff));
                result.Add((byte)(actureY & 0xff));
                result.Add((byte)((actureY >> 8) & 0xff));
            }
            // Width and height are doubled in colour mode but, unlike X and Y, never get the edge
            // offset.
            int _w = isColorful ? w * 2 : w;
            int _h = isColorful ? h * 2 : h;
            result.Add((byte)(_w & 0xff));
            result.Add((byte)((_w >> 8) & 0xff));
            result.Add((byte)(_h & 0xff));
            result.Add((byte)((_h >> 8) & 0xff));
            result.Add((byte)type);
            result.Add((byte)0);
            // The cast keeps only the low 8 bits, so values above 255 wrap.
            result.Add((byte)(this.sameElementNum));
            result.Add(0); result.Add(0); result.Add(0); result.Add(0);
            byte[] data = new byte[result.Count];
            result.CopyTo(data, 0);
            return data;
        }

        /// <summary>
        /// 获取元素对应的颜色数据
        /// </summary>
        /// <param name="PColorList"></param>
        /// <returns></returns>
        public byte[] GetData(IList<Color> PColorList, bool isColorful = false)
        {
            // Each page is converted in turn into a list of byte arrays, and all of them are
            // appended in page order into one flat array.
            IList<byte> result = new List<byte>();
            if (bitmapList == null)
            {
                for (int i = 0; i < totalPage; i++)
                {
                    Bitmap bmp;
                    // Names ending in "Grid.zhd" go to the grid reader and all others to the
                    // general reader; both take the page index i.
                    if (fileName.EndsWith("Grid.zhd"))
                    {
                        bmp = RtfToBmpTool.ReadFromFileGrid(fileName, size, i);
                    }
                    else
                    {
                        bmp = RtfToBmpTool.ReadFromFile(fileName, size, i);
                    }
                    // 数据处理
                    IList<byte[]> d;
                    // In file mode the offset passed to the row converter includes subareaX plus
                    // the edge height when the edge is in use.
                    int acture_x = (x + subareaX);
                    if (edge.IsUseEdge) acture_x += edge.Height;
                    // Column mode wins over isColorful, so a colour element read by column uses
                    // the column converter and no x offset.
                    if (getDataByCol)
                    {
                        d = LedSystemConst.GetImageBytesByColorAndGradation_ByCol(bmp, PColorList, LedSystemConst.Panel.Gray);
                    }
                    else
                    {
                        if (isColorful)
                        {
                            d = LedSystemConst.GetImageBytesByColorAndGradationColorful(bmp, PColorList, LedSystemConst.Panel.Gray);
                        }
                        else
                        {
                            // Only this converter receives the horizontal offset; the column and
                            // colorful converters get none.
                            d = LedSystemConst.GetImageBytesByColorAndGradation(bmp, PColorList, LedSystemConst.Panel.Gray, acture_x);
                        }
                    }
                    foreach (byte[] b in d)
                    {
                        for (int j = 0; j < b.Length; j++)
                        {
                            result.Add(b[j]);
                        }
                    }
                    // Each page bitmap is read fresh per iteration, so it is disposed once its
                    // bytes are copied.
                    bmp.Dispose();
                }
            }
            else
            {
                //将bitmaplist转化为color矩阵
                for (int i = 0; i < bitmapList.Length; i++)
                {
                    // 数据处理
                    IList<byte[]> d;
                    // The same column-first choice as in file mode applies to in-memory pages,
                    // which are not disposed because the element keeps them.
                    if (getDataByCol)
                    {
                        d = LedSystemConst.GetImageBytesByColorAndGradation_ByCol(bitmapList[i], PColorList, LedSystemConst.Panel.Gray);
                    }
                    else
                    {
                        // In bitmap mode the offset is x plus any edge height, without subareaX.
                        int acture_x = (x);
                        if (edge.IsUseEdge) acture_x += edge.Height;
                        if (isColorful)
                        {
                            d = LedSystemConst.GetImageBytesByColorAndGradationColorful(bitmapList[i], PColorList, LedSystemConst.Panel.Gray);
                        }
                        else
                        {
                            d = LedSystemConst.GetImageBytesByColorAndGradation(bitmapList[i], PColorList, LedSystemConst.Panel.Gray, acture_x);
                        }
                    }
                    foreach (byte[] b in d)
                    {
                        for (int j = 0; j < b.Length; j++)
                        {
                            result.Add(b[j]);
                        }
                    }
                }
            }
            // An element with zero pages yields an empty array.
            byte[] data = new byte[result.Count];
            result.CopyTo(data, 0);
            return data;
        }
    }
}
