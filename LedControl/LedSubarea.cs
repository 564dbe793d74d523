/*
 * Describes one rectangular display area of a programme item: its position, its size, the edge
 * taken from its current content, and cached bitmaps used for drawing. The area keeps a list of
 * contents and one current content, and adding content makes it current. The Content getter and
 * the draw methods set the content's Parent back to this area before use. Size is clamped to at
 * least 8 × 8 when read, ContentSize subtracts the edge on both sides, and the absolute position
 * adds the parent's edge height. Overlap is tested against the sibling areas listed in the parent
 * item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Windows.Forms;
namespace LedControl
{
    /// <summary>
    /// 区域类,所有的显示都由区域组成
    /// </summary>
    [Serializable()]
    public class LedSubarea
    {
        private LedItem parent;
        /// <summary>
        /// 所在的父级
        /// </summary>
        public LedItem Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        /// <summary>
        /// 面板边框
        /// </summary>
        public LedEdgeData Edge
        {
            // Forwards to the current content, so the edge changes whenever Content or AddContent
            // replaces that content.
            get
            {
                return content.Edge;
            }
            set
            {
                content.Edge = value;
            }
        }
        private Bitmap lastContent;
        /// <summary>
        /// 上次编辑的时候创建的图片
        /// </summary>
        public Bitmap LastContent
        {
            // Created on first read as a blank bitmap of ContentSize, so its size reflects the
            // edge at that moment. Later size changes do not resize it.
            get { if (lastContent == null) { lastContent = new Bitmap(ContentSize.Width, ContentSize.Height); return lastContent; } else return lastContent; }
            set { lastContent = value; }
        }
        private Bitmap lastDrawing;
        public Bitmap LastDrawing
        {
            get { return lastDrawing; }
            set 
            { 
                // Also stores the incoming bitmap, including null, as LastContent before any
                // processing.
                lastContent = value;
                if (value == null)
                {
                    lastDrawing = null;
                }
                else
                {
                    int count = 0;
                    // Tries up to ten times and swallows every exception. If all attempts throw,
                    // LastDrawing keeps its previous bitmap while LastContent already holds the
                    // new one.
                    while (count < 10)
                    {
                        try
                        {
                            //若大小和边框大小一样直接执行绘制
                            if (value.Size == this.Size)
                            {
                                lastDrawing = value;
                                break;
                            }
                            else
                            {
                                // 大小不一样则先绘制边框
                                try
                                {
                                    //模拟边框
                                    Bitmap result = LedSystemConst.DrawBorder(this.Edge.LedEdgeBmpData, size);
                                    // The border bitmap comes from LedSystemConst.DrawBorder for
                                    // the raw size field. The new bitmap is drawn Edge.Height
                                    // pixels in from the top-left corner, so with an edge of 2 it
                                    // starts at (2, 2), the same inset ContentSize takes off.
                                    Graphics g = Graphics.FromImage(result);
                                    g.DrawImage(value, new Rectangle(Edge.Height, Edge.Height, value.Width, value.Height));
                                    // Only the Graphics is disposed; the bitmap it drew on is kept
                                    // as the result.
                                    g.Dispose();
                                    lastDrawing = result;
                                    break;
                                }
                                catch (System.Exception ex)
                                { }
                            }


                        }
                        catch (Exception ex)
                        {
                        }
                        count++;
                    }
                }
            }
        }
        /// <summary>
        /// 对应的矩阵
        /// </summary>
        public Rectangle Region
        {
            get
            {
                // Uses Width and Height, which read the size field without the 8-pixel minimum
                // that Size applies.
                Rectangle result = new Rectangle(x, y, Width, Height);
                return result;
            }
        }
        private string id = LedSystemConst.GetDatetimNow();
        /// <summary>
        /// id标识
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
       
        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// 总共多少个
        /// </summary>
        public int ContentNum
        {
            get
            {
                int result = 0;
                // Counts over ContentList, not only the current Content, and adds up each entry's
                // own ContentNum.
                foreach (LedContent item in contentList)
                {
                    result += item.ContentNum;
                }
                return result;
            }
        }
        private int width;
        /// <summary>
        /// 宽
        /// </summary>
        public int Width
        {
            // Reads and writes the size field directly, so the minimum applied by the Size getter
            // does not apply here.
            get { return size.Width; }
            set { size.Width = value; }
        }
        private int height;
        /// <summary>
        /// Height
        /// </summary>
        public int Height
        {
            get { return size.Height; }
            set { size.Height = value; }
        }
        /// <summary>
        /// X的绝对位置
        /// </summary>
        public int GetAbsoluteX
        {
            get
            {
                // Adds the parent's edge height only when that edge is in use: with an edge of 2,
                // an area at X 10 sits at 12 within the item. Parent must be set before reading
                // this.
                if (parent.Edge.IsUseEdge)
                    return this.parent.Edge.Height + this.x;
                return this.x;
            }
        }
        /// <summary>
        /// Y的绝对位置
        /// </summary>
        public int GetAbsoluteY
        {
            get
            {
                // Same offset as GetAbsoluteX, applied on the Y axis.
                if (parent.Edge.IsUseEdge)
                    return this.parent.Edge.Height + this.y;
                return this.y;
            }
        }
        private int x;
        /// <summary>
        /// X位置
        /// </summary>
        public int X
        {
            get { return x; }
            set { x = value; }
        }
        /// <summary>
        /// 该区域最下方的坐标，该坐标不能超过面板
        /// </summary>
        /// <returns></returns>
        public int UnderY()
        {
            // Bottom coordinate, y plus the unclamped height: an area at Y 8 with height 16 ends
            // at 24.
            return y + Height;
        }
        private int y;
        /// <summary>
        /// Y位置
        /// </summary>
        public int Y
        {
            get { return y; }
            set { y = value; }
        }
        private Point localtion;
        /// <summary>
        /// 区块的坐标位置
        /// </summary>
        public Point Localtion
        {
            get
            {
                return new Point(x, y);
            }
            set
            {
                x = value.X;
                y = value.Y;
            }
        }
        private Size size;
        /// <summary>
        /// 区块的大小
        /// </summary>
        public Size Size
        {
            get
            {
                // Reading clamps each side to at least 8 and stores the clamped value, so a 5 × 20
                // size becomes 8 × 20 for good.
                if (size.Width < 8)
                {
                    size.Width = 8;
                }
                if (size.Height < 8)
                {
                    size.Height = 8;
                }
                return size;
            }
            set { size = value; }
        }
        /// <summary>
        /// 真正显示的大小
        /// </summary>
        public Size ContentSize
        {
            get
            {
                if (this.Edge == null)
                {
                    return this.Size;
                }
                if (this.Edge.IsUseEdge)
                {
                    Size siz = this.Size;
                    // Takes the edge off both sides: a 64 × 32 area with edge height 2 gives 60 ×
                    // 28.
                    return new Size(siz.Width - this.Edge.Height * 2, this.Size.Height - this.Edge.Height * 2);
                }
                else
                {
                    return this.Size;
                }
            }
        }


        private LedContent content = new LedMarquee();
        /// <summary>
        /// 单个节目有多个这样的块
        /// </summary>
        public LedContent Content
        {
            get 
            {
                // Restores a missing back-reference on read, for content assigned through the
                // setter.
                if (content.Parent == null)
                {
                    content.Parent = this;
                }
                return content; 
            }
            set { content = value; }
        }
        private IList<LedContent> contentList = new List<LedContent>();
        /// <summary>
        /// 选定块小类别列表
        /// </summary>
        public IList<LedContent> ContentList
        {
            get { return contentList; }
            set { contentList = value; }
        }
        
        private int nowIndex;
        /// <summary>
        /// 测试循环使用
        /// </summary>
        public int NowIndex
        {
            get { return nowIndex; }
            set { nowIndex = value; }
        }
        /// <summary>
        /// 获取当前区域的数据列表
        /// </summary>
        /// <returns></returns>
        public IList<byte[]> GetData()
        {
            return null;
        }

        /// <summary>
        /// The default area is 32 × 16 with a marquee as its current content, but ContentList stays
        /// empty, so ContentNum starts at 0.
        /// </summary>
        public LedSubarea()
        {
            width = 32;
            height = 16;
            size = new Size(width, height);
            content = new LedMarquee();
            content.Parent = this;
        }
        /// <summary>
        /// 立即重绘当前块
        /// </summary>
        public void RedrawNow()
        {
            if (content.Parent == null)
            {
                content.Parent = this;
            }
            content.DrawNow();
        }
        /// <summary>
        /// 绘制区块为当前显示的效果
        /// </summary>
        public void DisplayDraw()
        {
            if (content.Parent == null)
            {
                content.Parent = this;
            }
            content.DisplayDraw();
        }
        /// <summary>
        /// 获取这个节目块的所有图片列表用于播放
        /// </summary>
        /// <returns></returns>
        public IList<Bitmap> GetBitmapList()
        {
            return null;
        }
        /// <summary>
        /// 返回当前区域的参数
        /// </summary>
        /// <returns></returns>
        public byte[] GetParamData()
        {
            return null;
        }
        /// <summary>
        /// 返回该块要显示的数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetLedData()
        {
            return null;
        }
        /// <summary>
        /// 测试是否闯入面板范围
        /// </summary>
        /// <param name="pItemEdge"></param>
        /// <param name="pPanelHeight"></param>
        /// <param name="pPanelWidth"></param>
        /// <returns></returns>
        public bool CheckEdgeHight(int pItemEdge, int pPanelHeight, int pPanelWidth)
        {
            int tempW, tempH;
            // Shrinks the height and width to what fits inside the panel minus the item edge on
            // both sides. A panel 32 high with an edge of 1 limits a 40-high area to 30, while a
            // 16-high area stays 16. The results go to the content in height-then-width order.
            if (pPanelHeight - pItemEdge * 2 < Height)
            {
                tempH = pPanelHeight - pItemEdge * 2;
            }
            else
            {
                tempH = Height;
            }
            if (pPanelWidth - pItemEdge * 2 < Width)
            {
                tempW = pPanelWidth - pItemEdge * 2;
            }
            else
            {
                tempW = Width;
            }
            return this.content.CheckEdge(tempH, tempW);
        }
        /// <summary>
        /// 矩形大小代表的LED图片
        /// </summary>
        public Rectangle Rectangele
        {
            get { return new Rectangle(this.x, this.y, this.size.Width, this.size.Height); }
        }
        /// <summary>
        /// 判断是否重叠
        /// </summary>
        /// <returns></returns>
        public bool IsOverLapping()
        {
            // Checks every sibling in the parent item's SubareaList except this one, using the raw
            // size. Rectangle.IntersectsWith needs real overlap, so an area at X 0 with width 32
            // and one at X 32 only touch and do not count.
            foreach (LedSubarea item in this.Parent.SubareaList)
            {
                if (!item.Equals(this))
                {
                    if (item.Rectangele.IntersectsWith(this.Rectangele))
                    {
                        return true;

                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 通过对应节目类型，位置大小等参数创建一个块
        /// </summary>
        /// <param name="pX">显示区域X轴位置</param>
        /// <param name="pY">显示区域Y轴位置</param>
        /// <param name="pW">显示宽度</param>
        /// <param name="pH">显示高度</param>
        /// <param name="pLedContent">品种</param>
        public LedSubarea(int pX, int pY, int pW, int pH, LedContent pLedContent)
        {
            width = pW;
            height = pH;
            size = new Size(pW, pH);
            x = pX;
            y = pY;
            // The given content becomes both the current content and the only entry of a new
            // ContentList.
            pLedContent.Parent = this;
            content = pLedContent;
            contentList = new List<LedContent>();
            contentList.Add(pLedContent);
        }
        /// <summary>
        /// 添加一个受支持的类型。
        /// </summary>
        /// <param name="pContent"></param>
        public void AddContent(LedContent pContent)
        {
            // The new content goes to the end of the list and becomes current, so Edge, drawing,
            // Read and Write then use it.
            pContent.Parent = this;
            contentList.Add(pContent);
            content = pContent;
        }
        /// <summary>
        /// 从配置文件读取数据
        /// </summary>
        public void Read()
        {
            // Only the current content is read, and only when LedSystemConst.IsWriteBitmapToFile
            // is set; other entries of ContentList are not touched.
            if (LedSystemConst.IsWriteBitmapToFile)
            {
                this.content.Read();
            }
        }
        /// <summary>
        /// 保存数据到配置文件
        /// </summary>
        public void Write()
        {
            // Writes only the current content, under the same flag as Read.
            if (LedSystemConst.IsWriteBitmapToFile)
            {
                this.content.Write();
            }
        }
    }
}
