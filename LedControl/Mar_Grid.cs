/*
 * Turns a spreadsheet-style grid file into LED marquee content. A FlexCell grid control opens the
 * file from the panel folder, is scrolled band by band, and is captured with DrawToBitmap; the
 * captures are cut into tiles and reassembled into screen-sized pages. Each page image goes to
 * RtfToBmpTool.WriteImageToFileGrid with its vertical offset. Draw runs GetBmpListNew first, so
 * pages and TotalPage are refreshed before it clamps NowPage and reads one page back through
 * RtfToBmpTool.ReadFromFileGrid. Read and Write save and restore the inherited bmpList with binary
 * serialization, and the XML hooks carry no grid data.
 */
using System;
using System.Collections.Generic;
using LedGraphics;
using System.Drawing;
using System.Xml;
using FlexCell;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows.Forms;

namespace LedControl
{
    /// <summary>
    /// 表格类
    /// </summary>
    [Serializable]
    public class Mar_Grid : LedMarqueeBase
    {
        private static int ErrorPosition;

        /// <summary>
        /// Stores the grid file name, which every loader here resolves against
        /// LedSystemConst.NowPanelPath, and starts with a 1x1 conversion setting in multi-line
        /// mode.
        /// </summary>
        public Mar_Grid(string pFile)
        {
            this.Name = "Mar_Grid";
            this.FileName = pFile;
            this.TobmpSetting = new LedGraphics.ToBmpSeting(new Size(1, 1), 0, 0, LedGraphics.RtfLineMode.MultiLine);
        }
        
        private object obg = new object();

        /// <summary>
        /// 返回传入的xml节点
        /// </summary>
        /// <returns>xml句柄</returns>
        public override System.Xml.XmlElement GetXmlValue(System.Xml.XmlElement pElement)
        {
            // Returns the node unchanged and adds no attributes or children to it.
            return pElement;
        }


        /// <summary>
        /// 不从xml节点载入，始终返回false
        /// </summary>
        /// <param name="pNode"></param>
        public override bool SetXmlValue(System.Xml.XmlNode pNode)
        {
            // Always returns false without reading pNode.
            return false;
        }

        /// <summary>
        /// Restores bmpList from the panel-folder file named from the ID plus "Marquee_Grid.zhc",
        /// the same name Write uses. Any failure, such as a missing file, is swallowed and leaves
        /// bmpList as it was, because the assignment only happens after a successful deserialize.
        /// </summary>
        public override void Read()
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                using (StreamReader sr = new StreamReader(LedSystemConst.NowPanelPath + this.ID + "Marquee_Grid" + ".zhc"))
                {
                    // The cast expects the stream to hold an IList<Bitmap> as written by Write;
                    // any other payload throws and falls into the empty catch.
                    bmpList = (IList<Bitmap>)bf.Deserialize(sr.BaseStream);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Saves bmpList to the file that Read loads, but only when
        /// LedSystemConst.IsWriteBitmapToFile is set.
        /// </summary>
        public override void Write()
        {
            if (!LedSystemConst.IsWriteBitmapToFile)
            {
                return;
            }
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                using (StreamWriter sw = new StreamWriter(LedSystemConst.NowPanelPath + this.ID + "Marquee_Grid" + ".zhc"))
                {
                    bf.Serialize(sw.BaseStream, bmpList);
                }
                // After a successful save, each bitmap is disposed and replaced by a 1x1
                // placeholder, which frees memory but keeps the list length; the real images must
                // be restored through Read. If serialization throws, control jumps to the catch
                // before this loop and the bitmaps stay intact.
                for (int i = 0; i < bmpList.Count; i++)
                {
                    bmpList[i].Dispose();
                    bmpList[i] = new Bitmap(1, 1);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Identifies this content as Grid; Draw uses the enum name when it builds the page file
        /// name.
        /// </summary>
        public override LedmarqueeContentType Type
        {
            get { return LedmarqueeContentType.Grid; }
        }


        /// <summary>
        /// 得到待播的源图像
        /// </summary>
        public void GetSourceBitmap()
        {
            // Loads the grid file itself as an image into sourceBitData; unlike the other loaders,
            // this method does not catch an exception for a missing or non-image file.
            Bitmap pBmp = new Bitmap(LedSystemConst.NowPanelPath + this.FileName);
            this.sourceBitData = pBmp;
        }


        /// <summary>
        /// 绘制类图像
        /// </summary>
        public override void Draw()
        {
            // Rebuilds every page from the grid file on each call, which refreshes TotalPage
            // before the page index is checked.
            this.GetBmpListNew();
            // A page index left over from earlier content can point past the new page count, so it
            // wraps to the first page; for example, NowPage 5 with TotalPage 3 becomes 0.
            if (NowPage >= this.TotalPage)//当前的播放页号不可用 。
                this.NowPage = 0;
            // The file name joins the ID, the content type name and ".zhd", and the page is
            // fetched at ContentSize for NowPage.
            this.BitData = RtfToBmpTool.ReadFromFileGrid(LedSystemConst.NowPanelPath + this.ID + this.Type.ToString() + ".zhd", ContentSize, this.NowPage);
        }
        /// <summary>
        /// 对图像的新绘制.内容改变之后 ，重绘内容。
        /// </summary>
        public override void ReDraw()
        {
            // Redrawing performs the full rebuild, so a change to the grid file or to the content
            // size is picked up.
            this.Draw();
        }

        /// <summary> 
        /// 得到待播图片序列
        /// </summary>
        /// <returns></returns>
        private IList<Bitmap> GetBmpList()
        {
            // Strip-based builder. It slices the data rows into vertical strips bounded by
            // cellBackLineHigh, captures each strip from the scrolled grid, trims it, and hands it
            // to WriteImageToFileGrid at its running vertical offset. The returned list is never
            // filled. The method returns null when the file fails to open, or when an incomplete
            // draw already reaches past the current page.
            IList<Bitmap> listBmps = new List<Bitmap>();
            //打开和 关闭 Excel
            FlexCell.Grid grdExcel = new FlexCell.Grid();
            grdExcel.BorderStyle = BorderStyleEnum.None;
            grdExcel.AutoSize = true;
            grdExcel.Dock = DockStyle.Fill;
            grdExcel.AutoSizeMode = AutoSizeMode.GrowAndShrink;


            try
            {
                // An exception while opening ends the method with null before any layout is
                // computed.
                grdExcel.OpenFile(LedSystemConst.NowPanelPath + this.FileName);
            }
            catch
            {
                return null;
            }
            grdExcel.SelectionMode = FlexCell.SelectionModeEnum.cellSelect;
            grdExcel.FixedRowColStyle = FlexCell.FixedRowColStyleEnum.None;

            grdExcel.Refresh();
            grdExcel.Cell(0, 0).SetFocus();

            // maxWidth is the full width including the header column; it is the x end of the top
            // border line drawn on each capture.
            int maxWidth = 0;//excel总宽度。
            int maxHeight = 0;
            for (int i = 0; i < grdExcel.Rows; i++)
            {
                maxHeight += grdExcel.Row(i).Height;
            }
            for (int j = 0; j < grdExcel.Cols; j++)
            {
                maxWidth += grdExcel.Column(j).Width;
            }

            // Fixes the capture area at the screen width plus 60 pixels across and 1200 pixels
            // down; every DrawToBitmap below copies exactly this area.
            grdExcel.Size = new Size(this.ContentSize.Width + 60, 1200);

            // Upper limit in pixels for one strip's height; it is also the y end of the left
            // border line.
            int cellBackLineHigh = 1000;

            int allColumnHigh = 0;
            // Row 0 is the header, so only Rows - 1 data rows are counted; j1 and rowStart count
            // the data rows already placed.
            int rowCount = grdExcel.Rows - 1;
            int j1 = 0;
            int rowStart = 0;
            int iNo = 0;
            int iWidth = this.ContentSize.Width;

            while (j1 < rowCount)
            {
                int heigth = 0;
                int addRow = 0;
                for (; ; )
                {
                    // Adds data rows, indexed rowStart + addRow + 1 so the header is skipped,
                    // until the rows run out or the accumulated height passes the limit.
                    if ((rowStart + addRow) >= rowCount || (addRow + j1) > rowCount)
                    {
                        break;
                    }
                    else
                    {
                        heigth += grdExcel.Row(rowStart + addRow + 1).Height;
                        addRow++;
                        // A leading zero-height row would leave the strip with no height, so the
                        // height of the row at the new index is taken instead.
                        if (heigth == 0)
                        {
                            heigth = grdExcel.Row(rowStart + addRow + 1).Height;
                        } 
                        if (heigth > cellBackLineHigh)
                        {
                            try
                            {
                                heigth -= grdExcel.Row(rowStart + addRow + 1).Height;
                            }
                            catch
                            {
                            }
                            break;
                        }
                    }
                }

                // Guarantees progress: at least one row is consumed per strip, so the outer loop
                // always ends.
                if (addRow == 0)
                {
                    addRow = 1;
                }
                // Scrolls the grid so the strip's rows sit under the header before the capture.
                grdExcel.TopRow = rowStart;
                rowStart += addRow;
                j1 += addRow;
                if (j1 >= rowCount)
                {
                    // The final strip gets 1 plus 2 extra pixels, 3 in total, from the two
                    // increments here, so the last screen is taken in fully.
                    heigth += 1;//最后一屏取满
                }
                if (j1 >= rowCount)
                    heigth += 2;
                allColumnHigh += heigth;
                

                #region 计算 网格图的大小
                // Captures the whole control, header included, into bmp1; the border and
                // background settings changed just after this call only affect the next capture.
                Bitmap bmp1 = new Bitmap(grdExcel.Width, grdExcel.Height);
                Graphics gs1 = Graphics.FromImage(bmp1);
                grdExcel.DrawToBitmap(bmp1, new Rectangle(0, 0, grdExcel.Width, grdExcel.Height));

                #region 最后显示一个完整的表格边框。
                grdExcel.DisplayClientBorder = false;
                grdExcel.BackColorBkg = Color.Black;
                int _leftZero = grdExcel.Column(0).Width;
                int _upZero = grdExcel.Row(0).Height;
                // The pixel near the top-right corner is tested for opaque red. When it matches, a
                // 2-pixel grid-colour border is drawn and the crop origin moves in by 2; otherwise
                // the border is 1 pixel and the shift is 1. The border runs from (origin x,
                // cellBackLineHigh) up to the header corner and then across to maxWidth.
                Color _UpColor = bmp1.GetPixel(bmp1.Width - 2, 0);
                if (_UpColor == Color.FromArgb(255, 255, 0, 0))
                {
                    _leftZero--;
                    _upZero--;
                    gs1.DrawLines(new Pen(grdExcel.GridColor, 2), new Point[] 
                    { 
                        new Point(_leftZero, cellBackLineHigh),              
                        new Point(_leftZero, _upZero),
                        new Point(maxWidth, _upZero)
                    }
                    );
                    _leftZero--;
                    _upZero--;
                }
                else
                {
                    _leftZero--;
                    _upZero--;
                    gs1.DrawLines(new Pen(grdExcel.GridColor, 1), new Point[] 
                    { 
                        new Point(_leftZero, cellBackLineHigh),              
                        new Point(_leftZero, _upZero),
                        new Point(maxWidth - 1, _upZero)
                    }
                     );
                }
                #endregion

                #endregion

                #region 按高度裁剪图像
                // bmp2 is the strip: the screen width across and heigth down.
                Bitmap bmp2 = new Bitmap(iWidth, heigth);
                Graphics gs2 = Graphics.FromImage(bmp2);
                // The last strip, when it is not the only one, is cut from a source y computed
                // from its height; every other strip is cut from just below and right of the
                // header. Both kinds get a 10-pixel grid-colour line at the bottom of the left
                // edge.
                if (j1 >= rowCount && iNo > 0)
                {
                    try
                    {
                        gs2.DrawImage(bmp1, new Rectangle(0, 0, bmp2.Width, bmp2.Height), new Rectangle(_leftZero, _upZero + cellBackLineHigh - heigth + 181, bmp2.Width, bmp2.Height), GraphicsUnit.Pixel);
                    }
                    catch { }
                    gs2.DrawLine(new Pen(grdExcel.GridColor, 1), new Point(0, bmp2.Height), new Point(0, bmp2.Height - 10));

                }
                else
                {
                    gs2.DrawImage(bmp1, new Rectangle(0, 0, bmp2.Width, bmp2.Height), new Rectangle(_leftZero, _upZero, bmp2.Width, bmp2.Height), GraphicsUnit.Pixel);
                    gs2.DrawLine(new Pen(grdExcel.GridColor, 1), new Point(0, bmp2.Height), new Point(0, bmp2.Height - 10));
                }

                bmp1.Dispose();
                #endregion
                iNo += 1;

                // Trims bottom rows through getRealBitmap and lowers the running total by the rows
                // removed; for example, a 900-pixel strip trimmed to 880 lowers allColumnHigh by
                // 20.
                bmp2 = this.getRealBitmap(bmp2);
                allColumnHigh -= (heigth - bmp2.Height);
                #region 直接把bitmap 写到文件中去。
                // The offset passed is the strip's top within the stacked content: the total so
                // far minus the strip's own height.
                RtfToBmpTool.WriteImageToFileGrid(bmp2, allColumnHigh - bmp2.Height, this);
                // When only part of the content is wanted, building stops as soon as the stacked
                // height reaches past the current page and NeedFullDraw is set. For example, with
                // 64-pixel pages and NowPage 2, it stops once allColumnHigh / 64 is 3 or more,
                // that is, at 192 pixels.
                if (RtfToBmpTool.NotCompleteDraw)
                {
                    if (allColumnHigh / ContentSize.Height > this.NowPage)
                    {
                        NeedFullDraw = true;
                        return null;
                    }
                }
                #endregion

            }

            this.AllWidth = allColumnHigh;
            // Rounds up: 2500 pixels of content on 64-pixel pages gives (2500 + 63) / 64 = 40
            // pages.
            this.TotalPage = (allColumnHigh + this.ContentSize.Height-1) / this.ContentSize.Height;//计算内容的总页数

            try
            {

                // Appends a blank screen-sized image after the last strip; errors at this step are
                // ignored.
                Bitmap bmp3 = new Bitmap(ContentSize.Width, ContentSize.Height);
                RtfToBmpTool.WriteImageToFileGrid(bmp3, allColumnHigh, this);
                bmp3.Dispose();
            }
            catch
            {
            }
            return listBmps;
        }

        //新的逐页保存的方法，每页保存到磁盘，节省内存； 
        private void GetBmpListNew()
        {

            // Current builder. It cuts rows into bands that close once adding a row would pass
            // 1000 pixels, and columns into bands with a 3000-pixel limit; the last row or column
            // always closes a band, whatever its size. Each row-band by column-band tile is
            // captured after scrolling the control. The tile mosaic is then sliced into
            // screen-sized pages, which are composed and written one at a time. Any exception ends
            // the build silently, and the control is disposed in finally.
            FlexCell.Grid grdExcel = new FlexCell.Grid();   //Excel文件打开和 关闭           
            try
            {
                grdExcel.BorderStyle = BorderStyleEnum.None;
                grdExcel.AutoSize = true;
                grdExcel.Dock = DockStyle.Fill;
                grdExcel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                grdExcel.SelectionMode = FlexCell.SelectionModeEnum.cellSelect;
                grdExcel.FixedRowColStyle = FlexCell.FixedRowColStyleEnum.None;

                // When OpenFile returns false, all work is skipped and the page files and
                // TotalPage are left untouched.
                bool _gridOk = grdExcel.OpenFile(LedSystemConst.NowPanelPath + this.FileName);
                if (_gridOk)
                {
                    grdExcel.Refresh();
                    grdExcel.Cell(0, 0).SetFocus();

                    int entryMode = this.EffectSetting.EntryType;
                    // When RtfToBmpTool.NotCompleteDraw is set, only the part of the grid that
                    // fits on one screen is measured and drawn, as a single page written at offset
                    // 0.
                    bool _is_one_Screen = RtfToBmpTool.NotCompleteDraw;

                    int maxWidth = 0;     //Excel总宽度
                    int maxHeight = 0;

                    // Each entry is {first row or column index, band size in pixels}, with the
                    // header size already removed.
                    List<int[]> rowEdgeList = new List<int[]>();   //存放每个横宽情况  
                    List<int[]> colEdgeList = new List<int[]>();

                    // Each entry is {Point position in the stacked content, Bitmap tile}; all
                    // tiles stay in memory until the pages are composed.
                    List<object[]> bmpPosList = new List<object[]>();  //单页的图片序列，包括每个图片的位置信息。

                    int tmpRow = 1;
                    int tmpCol = 1;
                    // Band limits in pixels; they are lowered to the grid's total size when the
                    // grid is smaller, and they set the capture area below.
                    int CellH = 1000; //Grid边界 和 宽度 限制  
                    int CellW = 3000;

                    int tmpRowH = 0;  //
                    int tmpRowHSum = 0; //已经过的长度
                    int tmpColW = 0; //
                    int tmpColWSum = 0; //已经过的长度

                    //Grid 的行距和列距
                    int gridColWidth = (grdExcel.Cols > 0) ? grdExcel.Column(0).Width : 0;
                    // Sizes of the header row and header column (index 0). They are subtracted
                    // from every band and used as the crop origin, because every capture includes
                    // the header.
                    int gridRowHeight = (grdExcel.Rows > 0) ? grdExcel.Row(0).Height : 0;       

                    //计算每一行的高度
                    for (int i = 0; i < grdExcel.Rows; i++)
                    {
                        // The running sum starts with the header row, which belongs to the first
                        // band and is subtracted when that band is recorded.
                        tmpRowH = grdExcel.Row(i).Height;
                        maxHeight += tmpRowH;
                        tmpRowHSum += tmpRowH;
                        if (_is_one_Screen)
                        {
                            // One-screen mode stops adding rows once the content below the header
                            // exceeds the screen height, so maxHeight includes the row that
                            // crossed it.
                            if (maxHeight - gridRowHeight + 1 > this.ContentSize.Height) break;
                            continue;
                        }

                        // The last row always closes the current band and adds one extra pixel.
                        // Example with a 20-pixel header and four 400-pixel data rows: at row 3
                        // the sum reaches 1220, which is over 1000, so band {1, 1220 - 400 - 20 =
                        // 800} is recorded and row 3 opens a new band at 420. Row 4 then ends it
                        // as {3, 820 - 20 + 1 = 801}.
                        if (i == grdExcel.Rows - 1)
                        {
                            rowEdgeList.Add(new int[] { tmpRow, tmpRowHSum - gridRowHeight + 1 });
                            tmpRowHSum = gridRowHeight;
                        }
                        else if (tmpRowHSum > CellH)
                        {
                            rowEdgeList.Add(new int[] { tmpRow, tmpRowHSum - tmpRowH - gridRowHeight });
                            tmpRow = i;
                            tmpRowHSum = gridRowHeight + tmpRowH;
                        }
                    }
                    // Content height without the header, plus one pixel; for the rows in the
                    // example above, 1620 - 20 + 1 = 1601.
                    int tmpSum = maxHeight - gridRowHeight + 1;                 

                    //添加每一列的宽度
                    for (int j = 0; j < grdExcel.Cols; j++)
                    {
                        // Columns are banded the same way against CellW, using the header column
                        // width.
                        tmpColW = grdExcel.Column(j).Width;
                        maxWidth += tmpColW;
                        tmpColWSum += tmpColW;
                        if (_is_one_Screen)
                        {
                            if (maxWidth - gridColWidth + 1 > this.ContentSize.Width) break;
                            continue;
                        }

                        if (j == grdExcel.Cols - 1)
                        {
                            colEdgeList.Add(new int[] { tmpCol, tmpColWSum - gridColWidth + 1 });
                            tmpColWSum = gridColWidth;
                        }
                        else if (tmpColWSum > CellW)
                        {
                            colEdgeList.Add(new int[] { tmpCol, tmpColWSum - tmpColW - gridColWidth });
                            tmpCol = j;
                            tmpColWSum = gridColWidth + tmpColW;
                        }
                    }

                    // Content width without the header column, plus one pixel.
                    int tmpSumWidth = maxWidth - gridColWidth + 1;

                    //如果行的总高度少于CellH,则重置之.
                    if (maxHeight < CellH)
                    {
                        CellH = maxHeight;
                    }
                    //如果列的总宽度少于CellW,则重置他.
                    if (maxWidth < CellW)
                    {
                        CellW = maxWidth;
                    }

                    //设定Grid的新的大小,以便出现滚动条
                    Size _gridSize1 = new Size(CellW + 48, CellH + 48);
                    // A 48-pixel margin is added around the band limits. One-screen mode instead
                    // sizes the control to the whole measured grid, so a single capture holds it.
                    if (_is_one_Screen)
                    {
                        _gridSize1 = new Size(maxWidth + 48, maxHeight + 48);
                    }
                    grdExcel.Size = _gridSize1;

                    //去掉Grid的边框绘制
                    grdExcel.DisplayClientBorder = false;
                    grdExcel.BackColorBkg = Color.Black;

                    // Single-page path: one capture, one copy and one write, after which
                    // NeedFullDraw is set.
                    if (_is_one_Screen)
                    {
                        Bitmap __bmpEach = new Bitmap(this.ContentSize.Width, this.ContentSize.Height);
                        Graphics __graph_each = Graphics.FromImage(__bmpEach);

                        Bitmap __bmpGrid = new Bitmap(grdExcel.Width, grdExcel.Height);
                        grdExcel.DrawToBitmap(__bmpGrid, new Rectangle(0, 0, grdExcel.Width, grdExcel.Height));

                        //去掉Grid的边框绘制
                        grdExcel.DisplayClientBorder = false;
                        grdExcel.BackColorBkg = Color.Black;

                        // The copy starts one pixel before the content, at (header width - 1,
                        // header height - 1), so it includes the pixel column and row just before
                        // the first data cell. The lines drawn next add the left and top edges of
                        // the screen image.
                        __graph_each.DrawImage(__bmpGrid, new Rectangle(0, 0, tmpSumWidth, tmpSum), new Rectangle(gridColWidth - 1, gridRowHeight - 1, tmpSumWidth, tmpSum), GraphicsUnit.Pixel);

                        __graph_each.DrawLines(new Pen(grdExcel.GridColor, 1), new Point[] 
                        { 
                            new Point(0, tmpSum - 1),              
                            new Point(0, 0),
                            new Point(tmpSumWidth - 1, 0)
                        });

                        // Written at offset 0 as the only page.
                        RtfToBmpTool.WriteImageToFileGrid(__bmpEach, 0, this); //存放到磁盘文件
                        this.NeedFullDraw = true;

                        __graph_each.Dispose(); __bmpGrid.Dispose(); __bmpEach.Dispose();
                        __graph_each = null; __bmpGrid = null; __bmpEach = null;
                    }
                    else //开始依次绘制图像序列
                    {
                        // Tiles are placed by running offsets: x restarts at 0 for each row band,
                        // and y grows after each band's last column.
                        int __cur_Col_Pos = 0, __cur_Row_Pos = 0;
                        for (int _YIndex = 0; _YIndex < rowEdgeList.Count; _YIndex++)
                        {
                            int[] __row_XY = rowEdgeList[_YIndex];
                            // Scrolls the control to the band's first row before capturing.
                            int __sum0 = 0; grdExcel.TopRow = __row_XY[0];

                            // The control may stop short of the requested top row. The heights of
                            // the rows between where it stopped and the wanted row are then added
                            // to the crop y, so the same tile is still cut.
                            if (grdExcel.TopRow != __row_XY[0])
                            {
                                for (int _yTop = grdExcel.TopRow; _yTop < __row_XY[0]; _yTop++)
                                {
                                    __sum0 += grdExcel.Row(_yTop).Height;
                                }
                            }                            

                            //对每一行的宽度开始处理
                            __cur_Col_Pos = 0;
                            for (int _XIndex = 0; _XIndex < colEdgeList.Count; _XIndex++)
                            {
                                int[] __column_XY = colEdgeList[_XIndex];
                                
                                int __sum1 = 0;	 //取消掉这一行的左边头一列
                                // The same compensation is applied to columns through LeftCol and
                                // __sum1.
                                grdExcel.LeftCol = __column_XY[0];
                                if (grdExcel.LeftCol != __column_XY[0])
                                {
                                    for (int _cLeft = grdExcel.LeftCol; _cLeft < __column_XY[0]; _cLeft++)
                                    {
                                        __sum1 += grdExcel.Column(_cLeft).Width;
                                    }
                                }

                                //绘制整个Excel表格的图形
                                Bitmap _bmp1 = new Bitmap(grdExcel.Width, grdExcel.Height);
                                // Each tile takes a fresh capture of the whole control after
                                // scrolling.
                                grdExcel.DrawToBitmap(_bmp1, new Rectangle(0, 0, grdExcel.Width, grdExcel.Height));

                                // The tile is the column band width by the row band height. The
                                // crop that follows starts at the header corner minus one pixel,
                                // shifted by __sum1 and __sum0.
                                Bitmap _bmp2 = new Bitmap(__column_XY[1], __row_XY[1]);
                                Graphics _g1 = Graphics.FromImage(_bmp2);

                                //按照顺序绘制整个图形
                                _g1.DrawImage(_bmp1, new Rectangle(0, 0, _bmp2.Width, _bmp2.Height), new Rectangle(gridColWidth - 1 + __sum1, gridRowHeight - 1 + __sum0, _bmp2.Width, _bmp2.Height), GraphicsUnit.Pixel);

                                //给最左边和最前面增加一些线条，以便可以看出这些行和列在Excel中的位置。因为Excle多有设置的话，Grid的滚动是按列的。
                                if (grdExcel.TopRow > 1)
                                {
                                    // When the grid is scrolled past row 1, the top edge is
                                    // redrawn cell by cell along the band's first row, with the
                                    // position advancing by each cell's bounds width. Ordinary
                                    // cells get a grid-colour segment. Merged cells are painted
                                    // over in their back colour so no line crosses the merge, plus
                                    // a closing grid-colour stub when the merged cell is in the
                                    // last column. Otherwise a single line is drawn across the
                                    // top.
                                    int _ypos = 1;
                                    for (int _xLeft = __column_XY[0]; _xLeft < grdExcel.Cols; _xLeft++)
                                    {
                                        FlexCell.Cell _cloumn_Cell = grdExcel.Cell(__row_XY[0], _xLeft);
                                        if (!_cloumn_Cell.MergeCell)
                                        {
                                            _g1.DrawLines(new Pen(grdExcel.GridColor, 1), new Point[] 
                                            { 
                                                new Point(_ypos-1, 0),              
                                                new Point(_ypos+_cloumn_Cell.Bounds.Width-1, 0)
                                            });
                                        }
                                        else
                                        {
                                            _g1.DrawLines(new Pen(_cloumn_Cell.BackColor, 1), new Point[] 
                                            { 
                                                new Point(_ypos, 0),              
                                                new Point(_ypos+_cloumn_Cell.Bounds.Width-2, 0)
                                            });
                                            if (_xLeft == grdExcel.Cols - 1)
                                            {
                                                _g1.DrawLines(new Pen(grdExcel.GridColor, 1), new Point[] 
                                                { 
                                                    new Point(_ypos+_cloumn_Cell.Bounds.Width-1, 0),              
                                                    new Point(_ypos+_cloumn_Cell.Bounds.Width, 0)
                                                });
                                            }

                                        }
                                        _ypos += _cloumn_Cell.Bounds.Width;
                                    }
                                }
                                else
                                {
                                    _g1.DrawLines(new Pen(grdExcel.GridColor, 1), new Point[] 
                                            { 
                                                new Point(0, 0),              
                                                new Point(_bmp2.Width-1, 0)
                                            });

                                }

                                if (grdExcel.LeftCol > 1)
                                {
                                    // The left edge gets the same treatment when the grid is
                                    // scrolled past column 1, walking down the band's first
                                    // column.
                                    int _xpos = 1;
                                    for (int _yUp = __row_XY[0]; _yUp < grdExcel.Rows; _yUp++)
                                    {
                                        FlexCell.Cell _row_Cell = grdExcel.Cell(_yUp, __column_XY[0]);
                                        if (!_row_Cell.MergeCell)
                                        {
                                            _g1.DrawLines(new Pen(grdExcel.GridColor, 1), new Point[] 
                                            { 
                                                new Point(0, _xpos-1),              
                                                new Point(0, _xpos+_row_Cell.Bounds.Height-1)
                                            });
                                        }
                                        else
                                        {
                                            _g1.DrawLines(new Pen(_row_Cell.BackColor, 1), new Point[] 
                                            { 
                                                new Point(0, _xpos),              
                                                new Point(0, _xpos+_row_Cell.Bounds.Height-2)
                                            });
                                            if (_yUp == grdExcel.Rows - 1)
                                            {
                                                _g1.DrawLines(new Pen(grdExcel.GridColor, 1), new Point[] 
                                                { 
                                                    new Point(0, _xpos+_row_Cell.Bounds.Height-1),              
                                                    new Point(0, _xpos+_row_Cell.Bounds.Height )
                                                });
                                            }
                                        }
                                        _xpos += _row_Cell.Bounds.Height;
                                    }
                                }
                                else
                                {
                                    _g1.DrawLines(new Pen(grdExcel.GridColor, 1), new Point[] 
                                            { 
                                                new Point(0, _bmp2.Height-1),              
                                                new Point(0, 0)
                                            });
                                }

                                //添加到列序列 
                                bmpPosList.Add(new object[] { new Point(__cur_Col_Pos, __cur_Row_Pos), _bmp2.Clone() });

                                // The column offset advances by the tile width plus any width
                                // skipped through __sum1. The row offset advances the same way, by
                                // height plus __sum0, only after the band's last column.
                                __cur_Col_Pos = __cur_Col_Pos + __sum1 + _bmp2.Width;
                                if (_XIndex == colEdgeList.Count - 1)
                                    __cur_Row_Pos = __cur_Row_Pos + __sum0 + _bmp2.Height;

                                // The list holds a clone of the tile, so disposing _bmp2 here
                                // leaves the stored entry usable.
                                _g1.Dispose();
                                _bmp2.Dispose();
                                _bmp1.Dispose();

                                _g1 = null; _bmp2 = null;  _bmp1 = null;
                            }
                        }

                        //根据滚动网格的图像数量计算滚动的数量
                        this.AllWidth = tmpSum;
                        // Default paging stacks pages vertically, using the ceiling of tmpSum over
                        // the screen height; for example, 1601 over 64 is 25 remainder 1, giving
                        // 26 pages.
                        this.TotalPage = this.AllWidth / this.ContentSize.Height + ((this.AllWidth % this.ContentSize.Height == 0) ? 0 : 1);

                        // Vertical entry effects page across the width instead, using the width
                        // minus one. Horizontal effects page down the height minus one; for
                        // example, 1600 over 64 gives exactly 25 pages.
                        if ((entryMode == (int)EffectEntryType.UpToDown) || (entryMode == (int)EffectEntryType.DownToUp))
                        {
                            this.AllWidth = tmpSumWidth - 1;
                            this.TotalPage = this.AllWidth / this.ContentSize.Width + ((this.AllWidth % this.ContentSize.Width == 0) ? 0 : 1);
                        }
                        else if ((entryMode == (int)EffectEntryType.LeftToRight) || (entryMode == (int)EffectEntryType.RightToLeft))
                        {
                            this.AllWidth = tmpSum - 1;
                            this.TotalPage = this.AllWidth / this.ContentSize.Height + ((this.AllWidth % this.ContentSize.Height == 0) ? 0 : 1);
                        }

                        //显示整个图片序列
                        for (int i_page = 0; i_page < TotalPage; i_page++)
                        {
                            // Each page is composed in its own screen-sized bitmap, which is
                            // disposed after it is written.
                            Bitmap bmpTmp1 = new Bitmap(this.ContentSize.Width, this.ContentSize.Height);
                            Graphics graphTmp1 = Graphics.FromImage(bmpTmp1);

                            int width_temp = this.ContentSize.Width; int high_temp = this.ContentSize.Height;
                            int leftMove = 0;
                            // The page window is (0, page × height) by default and (page × width,
                            // 0) for vertical entry. In both cases index_saveto keeps page ×
                            // height, and that is the offset passed to the writer.
                            int _nn1 = i_page * this.ContentSize.Height; int index_saveto = _nn1;

                            if ((entryMode == (int)EffectEntryType.UpToDown) || (entryMode == (int)EffectEntryType.DownToUp))
                            {
                                leftMove = i_page * this.ContentSize.Width;
                                _nn1 = 0;
                            }

                            for (int i = 0; i < bmpPosList.Count; i++)
                            {
                                object[] _objSource = bmpPosList[i];
                                Point __tmpP = (Point)_objSource[0];
                                Bitmap __bmpS = (Bitmap)_objSource[1];

                                // Tiles that do not overlap the window are skipped. Both branches
                                // below reduce to destination = overlap minus window origin, and
                                // source = overlap minus tile origin. For example, with the window
                                // at y 128 and a tile at y 100 that is 800 high, the overlap
                                // starts at 128, so it is drawn at screen y 0 from tile y 28.
                                Rectangle inter = Rectangle.Intersect(new Rectangle(leftMove, _nn1, width_temp, high_temp), new Rectangle(__tmpP.X, __tmpP.Y, __bmpS.Width, __bmpS.Height));

                                if (inter == Rectangle.Empty) continue;

                                Rectangle ScreenRect = Rectangle.Empty;
                                Rectangle TextRect = Rectangle.Empty;
                                if (leftMove >= __tmpP.X && _nn1 >= __tmpP.Y)
                                {
                                    ScreenRect = new Rectangle(0, 0, inter.Width, inter.Height);
                                    TextRect = new Rectangle(leftMove - __tmpP.X, _nn1 - __tmpP.Y, inter.Width, inter.Height);
                                }
                                else if (leftMove < __tmpP.X || _nn1 < __tmpP.Y)
                                {
                                    ScreenRect = new Rectangle(inter.X - leftMove, inter.Y - _nn1, inter.Width, inter.Height);
                                    TextRect = new Rectangle(inter.X - __tmpP.X, inter.Y - __tmpP.Y, inter.Width, inter.Height);
                                }

                                if (ScreenRect != Rectangle.Empty && TextRect != Rectangle.Empty)
                                {
                                    graphTmp1.DrawImage(__bmpS, ScreenRect, TextRect, GraphicsUnit.Pixel);
                                }

                            }

                            RtfToBmpTool.WriteImageToFileGrid(bmpTmp1, index_saveto, this);
                            bmpTmp1.Dispose();
                        }

                    }
                }

            }
            catch
            {
            }
            finally
            {
                // The control is disposed even after a failure.
                grdExcel.Dispose(); grdExcel = null;
            }
        }


        //存放 横向滚动的节目。
        private IList<Bitmap> GetBmpList_ByRow()
        {
            // Per-row builder. For each data row it scrolls the row to the top, captures the
            // control, crops a strip of that row's height at the screen width, and writes the
            // strip at the running height. AllWidth and TotalPage become the total height and its
            // ceiling in pages, and the method returns null in every case.
            IList<Bitmap> listBmps = new List<Bitmap>();
            //打开和 关闭 Excel
            FlexCell.Grid grdExcel = new FlexCell.Grid();
            grdExcel.BorderStyle = BorderStyleEnum.None;
            grdExcel.AutoSize = true;
            grdExcel.Dock = DockStyle.Fill;
            grdExcel.AutoSizeMode = AutoSizeMode.GrowAndShrink;


            try
            {
                grdExcel.OpenFile(LedSystemConst.NowPanelPath + this.FileName);
            }
            catch
            {
                return null;
            }
            grdExcel.SelectionMode = FlexCell.SelectionModeEnum.cellSelect;
            grdExcel.FixedRowColStyle = FlexCell.FixedRowColStyleEnum.None;

            grdExcel.Refresh();
            grdExcel.Cell(0, 0).SetFocus();

            int maxWidth = 0;//excel总宽度。
            int maxHeight = 0;
            for (int i = 0; i < grdExcel.Rows; i++)
            {
                maxHeight += grdExcel.Row(i).Height;
            }
            for (int j = 0; j < grdExcel.Cols; j++)
            {
                maxWidth += grdExcel.Column(j).Width;
            }

            // Same capture area as GetBmpList; here the left border line ends at y 500.
            grdExcel.Size = new Size(this.ContentSize.Width + 60, 1200);

            int cellBackLineHigh = 500;


            int gridHigh = 0;//当前Excel表格图像的高度
            int rowCount = grdExcel.Rows - 1;
            for (int j1 = 0; j1 < rowCount; j1++)
            {
                // Data row j1 + 1 is scrolled to just under the header, so the crop at the header
                // corner shows that row first.
                grdExcel.TopRow = j1 + 1;  //从哪一行开始显示；剩下的列数根据行的高度而定。
                #region 按图像高度裁剪
                Size _pixelSize1 = this.ContentSize;
                Bitmap bmp2 = new Bitmap(_pixelSize1.Width, (int)grdExcel.Row(j1 + 1).Height);
                Graphics gs2 = Graphics.FromImage(bmp2);

                #region 计算 网格图的大小
                Bitmap bmp1 = new Bitmap(grdExcel.Width, grdExcel.Height);
                Graphics gs1 = Graphics.FromImage(bmp1);
                grdExcel.DrawToBitmap(bmp1, new Rectangle(0, 0, grdExcel.Width, grdExcel.Height));
                #region 最后显示一个完整的表格边框。
                grdExcel.DisplayClientBorder = false;
                grdExcel.BackColorBkg = Color.Black;
                int _leftZero = grdExcel.Column(0).Width;
                int _upZero = grdExcel.Row(0).Height;
                // Same opaque-red corner test and border drawing as in GetBmpList.
                Color _UpColor = bmp1.GetPixel(bmp1.Width - 2, 0);
                if (_UpColor == Color.FromArgb(255, 255, 0, 0))
                {
                    _leftZero--;
                    _upZero--;
                    gs1.DrawLines(new Pen(grdExcel.GridColor, 2), new Point[] 
                    { 
                        new Point(_leftZero, cellBackLineHigh),              
                        new Point(_leftZero, _upZero),
                        new Point(maxWidth, _upZero)
                    }
                    );
                    _leftZero--;
                    _upZero--;
                }
                else
                {
                    _leftZero--;
                    _upZero--;
                    gs1.DrawLines(new Pen(grdExcel.GridColor, 1), new Point[] 
                    { 
                        new Point(_leftZero, cellBackLineHigh),              
                        new Point(_leftZero, _upZero),
                        new Point(maxWidth - 1, _upZero)
                    }
                     );
                }
                #endregion

                #endregion
                gs2.DrawImage(bmp1, new Rectangle(0, 0, bmp2.Width, bmp2.Height), new Rectangle(_leftZero, _upZero, bmp2.Width, bmp2.Height), GraphicsUnit.Pixel);
                gs2.DrawLine(new Pen(grdExcel.GridColor, 1), new Point(0, bmp2.Height), new Point(0, bmp2.Height - 10));
                bmp1.Dispose();
                #endregion
                // Each row is written at its running top; for example, rows of 30, 40 and 30
                // pixels land at 0, 30 and 70, ending with gridHigh at 100.
                gridHigh += bmp2.Height;
                #region 直接把bitmap 写到文件中去。
                RtfToBmpTool.WriteImageToFileGrid(bmp2, gridHigh - bmp2.Height, this);
                #endregion
            }
            this.AllWidth = gridHigh;
            // 100 pixels on 64-pixel pages gives (100 + 63) / 64 = 2 pages.
            this.TotalPage = (gridHigh + this.ContentSize.Height - 1) / this.ContentSize.Height;//计算内容的总页数

            return null;
        }

        private Bitmap getRealBitmap(Bitmap pSources)
        {
            // Trims a strip from the bottom. It scans rows upward from the last one and stops at
            // the first row in which every pixel has a red channel of at least 200. That row and
            // everything below it are dropped by drawing the source into a shorter bitmap, and the
            // source is disposed. If no row qualifies, the source is returned unchanged. Example:
            // in a 50-pixel strip whose bottom row is mixed and whose row 48 is all bright, the
            // result is 48 pixels high.
            Bitmap bmp1;
            Graphics gs1;
            for (int i = 0; i < pSources.Height; i++)
            {
                bool allColor = true;
                for (int j = 0; j < pSources.Width; j++)
                {
                    // Row index Height - i - 1 walks from the bottom row upward as i grows.
                    if (pSources.GetPixel(j, pSources.Height - i - 1).R < 200)
                    {
                        allColor = false;
                        break;
                    }
                }

                if (allColor == true)
                {
                    bmp1 = new Bitmap(pSources.Width, pSources.Height - i - 1);
                    gs1 = Graphics.FromImage(bmp1);
                    // Drawing at (0, 0) into the shorter bitmap keeps the top rows; whatever falls
                    // below its height is clipped.
                    gs1.DrawImage(pSources, new Point(0, 0));
                    gs1.Dispose();
                    pSources.Dispose();
                    return bmp1;
                }
            }
            return pSources;
        }

    }
}
