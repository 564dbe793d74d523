/*
 * Abstract base for a piece of content placed in an LedSubarea. It holds the state that all
 * content shares: the ID, background, offsets, stretch, entry and exit settings, page index and
 * cached drawings. Subclasses must supply drawing, data export, XML and edge handling. Static
 * helpers crop bitmaps to a content height, trim rows from top and bottom, and magnify bitmaps by
 * nearest-neighbour scaling, with optional grid lines. The [NonSerialized] fields, which include
 * the parent, the cached bitmaps, the name and the element count, come back as defaults after
 * deserialization. Until Parent is assigned again, the members that read the parent throw.
 */
using System;
using System.Drawing;

using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Xml;

namespace LedControl
{
    [Serializable]
    public abstract class LedContent
    {
        /// <summary>
        /// Assigned once per instance, at construction, from LedSystemConst.GetDatetimNow; it is a
        /// plain public field, so nothing stops later reassignment.
        /// </summary>
        public string ID = LedSystemConst.GetDatetimNow();
        public delegate void LedContentEvent(LedContent pContent);
        /// <summary>
        /// 节目被激活的事件
        /// </summary>
        public event LedContentEvent BeActive;

        /// <summary>
        /// 指示该内容哪套LedEffectSetting出现的序号
        /// </summary>
        protected LedEffectSetting effectSetting;

        /// <summary>
        /// Every instance starts with its own LedBackground, which is serialized along with the
        /// content.
        /// </summary>
        private LedBackground background = new LedBackground();

        /// <summary>
        /// Fields marked [NonSerialized] are reset to their defaults (null or 0) when an instance
        /// is deserialized.
        /// </summary>
        [NonSerialized]
        private int elementNum;
        [NonSerialized]
        protected Bitmap lastDrawing;
        [NonSerialized]
        private Bitmap lastMagDrawing;
        [NonSerialized]
        private string name;
        /// <summary>
        /// 包含此内容的区域
        /// </summary>
        [NonSerialized]
        protected LedSubarea parent;
        /// <summary>
        /// 偏移X
        /// </summary>
        protected int x = 0;
        /// <summary>
        /// 偏移Y
        /// </summary>
        protected int y = 0;
        /// <summary>
        /// X,Y坐标
        /// </summary>
        protected Point location;
        /// <summary>
        /// 多媒体中的第几页,计数从0开始 
        /// </summary>
        protected int nowPageIndex = 0;
        protected int horizonStretch = 0;
        protected int verticalStretch = 0;
        protected int offsetX = 0;
        protected int offsetY = 0;
        protected int delay = 0;
        protected int entry = 0;
        protected int entrySpeed = 0;
        protected int exit = 0;
        protected int exitSpeed = 0;
        protected string fileName;
        /// <summary>
        /// Shared by every call of Griding; GridingOnly creates its own pen instead.
        /// </summary>
        private static Pen graypen = new Pen(Color.Gray);

        /// <summary>
        /// 获取当前预设的字符串
        /// </summary>
        /// <returns></returns>
        public abstract string GetPreset();

        /// <summary>
        /// 设备预设代码
        /// </summary>
        /// <param name="pCode"></param>
        public abstract void Preset(int pCode);

        /// <summary>
        /// Subclasses decide whether the content still has room inside a subarea of the given size
        /// once any edge is applied.
        /// </summary>
        public abstract bool CheckEdge(int pSubareaHeight, int pSubareaWidth);

        /// <summary>
        /// 此内容下LedEffectSetting
        /// </summary>
        public abstract LedEffectSetting EffectSetting { get; set; }

        public LedBackground Background
        {
            get { return background; }
            set { background = value; }
        }

        /// <summary>
        /// Builds an assignment fragment: strings are quoted, e.g. ("name", "abc", true) gives
        /// name="abc";, while other values use ToString with True/False lowercased, e.g. ("on",
        /// true, false) gives on=true;.
        /// </summary>
        public static string GetOne(string varName, object value, bool isString)
        {
            string msg = "";
            if (isString)
            {
                // The cast throws InvalidCastException if isString is true but value is not a
                // string.
                msg = varName + "=\"" + (string)value + "\";";
            }
            else
            {
                // A null value throws here, because ToString is called on it.
                msg = varName + "=" + value.ToString().Replace("True", "true").Replace("False", "false") + ";";
            }
            return msg;
        }

        /// <summary>
        /// Produces an enum-style assignment, e.g. ("align", value, "Align") gives align=Align.X;
        /// where X is the value's ToString.
        /// </summary>
        public static string GetOne(string varName, object value, string pEnumName)
        {
            string msg = "";
            msg = varName + "=" + pEnumName + "." + value + ";";
            return msg;
        }

        public abstract LedEdgeData Edge
        {
            get;
            set;
        }
        public abstract byte GetType { get; }
        public abstract int ContentNum { get; }
        /// <summary>
        /// 元素的数量
        /// </summary>
        public int ElementNum
        {
            get { return elementNum; }
            set { elementNum = value; }
        }
        public abstract LedContentType Type { get; }
        /// <summary>
        /// 最后采样的图片
        /// </summary>
        public Bitmap LastDrawing
        {
            get { return lastDrawing; }
            // Besides caching the bitmap here, the setter copies it to the parent subarea, so
            // assigning it with no Parent set throws a NullReferenceException.
            set
            {
                lastDrawing = value;
                parent.LastDrawing = value;
            }
        }
        public abstract int PageCount { get; set; }
        /// <summary>
        /// 内容区域的空间大小
        /// </summary>
        public Size ContentSize
        {
            // With the edge on, the edge height is removed from each side: a 64x32 parent with
            // edge Height 2 gives 60x28.
            get
            {
                if (Edge.IsUseEdge)
                {
                    Size size = parent.Size;
                    return new Size(size.Width - Edge.Height * 2, parent.Size.Height - Edge.Height * 2);
                }
                else
                {
                    return parent.Size;
                }
            }
        }
        /// <summary>
        /// 对于有放大需求的
        /// </summary>
        public Bitmap LastMagDrawing
        {
            get { return lastMagDrawing; }
            set { lastMagDrawing = value; }
        }
        /// <summary>
        /// 内容名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// 可用最大的宽度
        /// </summary>
        public abstract int AvailableWidth
        {
            get;
        }
        /// <summary>
        /// 父亲
        /// </summary>
        public LedSubarea Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        /// <summary>
        /// 对某内容进行屏上调试显示
        /// </summary>
        public abstract void DisplayDraw();
        /// <summary>
        /// 获取对应的参数
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetParam();
        /// <summary>
        /// 子类返回影响实时参数刷新的属性值数组
        /// </summary>
        /// <returns></returns>
        public abstract void GetData(ref ProcessDataClass pData, bool isColorful = false);
        /// <summary>
        /// 偏移X
        /// </summary>
        public int X
        {
            get { return x; }
            set { x = value; }
        }
        /// <summary>
        /// 偏移Y
        /// </summary>
        public int Y
        {
            get { return y; }
            set { y = value; }
        }
        /// <summary>
        /// 返回当前绘制后的图片内容
        /// </summary>
        /// <returns></returns>
        public abstract Bitmap DrawNow();
        /// <summary>
        /// 当前正在所看的页面数
        /// </summary>
        public int NowPageIndex
        {
            get { return nowPageIndex; }
            set { nowPageIndex = value; }
        }

        #region - 动画及其所应用的参数属性 -
        /// <summary>
        /// 水平拉伸
        /// </summary>
        public int HorizonStretch
        {
            get { return horizonStretch; }
            set { horizonStretch = value; }
        }
        /// <summary>
        /// 垂直拉伸
        /// </summary>
        public int VerticalStretch
        {
            get { return verticalStretch; }
            set { verticalStretch = value; }
        }
        /// <summary>
        /// 横向偏移
        /// </summary>
        public int OffsetX
        {
            get { return offsetX; }
            set { offsetX = value; }
        }
        /// <summary>
        /// 纵向偏移
        /// </summary>
        public int OffsetY
        {
            get { return offsetY; }
            set { offsetY = value; }
        }
        /// <summary>
        /// 停留时间
        /// </summary>
        public int Delay
        {
            get { return delay; }
            set { delay = value; }
        }
        /// <summary>
        /// 入场方式
        /// </summary>
        public int Entry
        {
            get { return entry; }
            set { entry = value; }
        }
        /// <summary>
        /// 入场速度
        /// </summary>
        public int EntrySpeed
        {
            get { return entrySpeed; }
            set { entrySpeed = value; }
        }
        /// <summary>
        /// 出场方式
        /// </summary>
        public int Exit
        {
            get { return exit; }
            set { exit = value; }
        }
        /// <summary>
        /// 出场速度
        /// </summary>
        public int ExitSpeed
        {
            get { return exitSpeed; }
            set { exitSpeed = value; }
        }
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        protected Point Location
        {
            get { return location; }
            set { location = value; }
        }
        #endregion

        #region - 静态方法 -
        /// <summary>
        /// 适应图片的长宽
        /// </summary>
        /// <param name="pList"></param>
        /// <param name="pSize"></param>
        /// <param name="pY"></param>
        /// <returns></returns>
        public static Bitmap[] RepairBitmap(Bitmap[] pList, Size pContentSize, int pY)
        {
            try
            {
                for (int i = 0; i < pList.Length; i++)
                {
                    // When a bitmap is taller than the content, its middle band is kept: height 40
                    // in a 32-high area starts the copy at row (40-32)/2 = 4 and keeps rows 4 to
                    // 35.
                    if (pList[i].Height > pContentSize.Height)
                    {
                        Bitmap repaired = new Bitmap(pList[i].Width, pContentSize.Height);
                        Graphics g = Graphics.FromImage(repaired);
                        g.DrawImage(pList[i], new Rectangle(0, 0, repaired.Width, repaired.Height), new Rectangle(0, (pList[i].Height - pContentSize.Height) / 2, repaired.Width, repaired.Height), GraphicsUnit.Pixel);
                        g.Dispose();
                        pList[i].Dispose();
                        pList[i] = repaired;
                    }
                    else if (pY + pList[i].Height > pContentSize.Height)
                    {
                        Bitmap repaired = new Bitmap(pList[i].Width, pContentSize.Height - pY);
                        Graphics g = Graphics.FromImage(repaired);
                        g.DrawImage(pList[i], new Point(0, 0));
                        g.Dispose();
                        pList[i].Dispose();
                        pList[i] = repaired;
                    }
                }
                return pList;
            }
            catch
            {
                return pList;
            }
        }

        /// <summary>
        /// Removes pTopDelete rows from the top and pBottomDelete rows from the bottom of each
        /// bitmap in place: a 40-row bitmap with 3 and 5 becomes 32 rows taken from row 3 on.
        /// </summary>
        public static Bitmap[] RepairBitmapDial(Bitmap[] pList, int pTopDelete, int pBottomDelete)
        {
            try
            {
                for (int i = 0; i < pList.Length; i++)
                {
                    Bitmap repaired = new Bitmap(pList[i].Width, pList[i].Height - pTopDelete - pBottomDelete);
                    Graphics g = Graphics.FromImage(repaired);
                    g.DrawImage(pList[i], new Rectangle(0, 0, repaired.Width, repaired.Height), new Rectangle(0, pTopDelete, repaired.Width, repaired.Height), GraphicsUnit.Pixel);
                    g.Dispose();
                    pList[i].Dispose();
                    pList[i] = repaired;
                }
                return pList;
            }
            catch
            {
                return pList;
            }
        }

        /// <summary>
        /// 适应图片的长宽
        /// </summary>
        /// <param name="pList"></param>
        /// <param name="pSize"></param>
        /// <param name="pY"></param>
        /// <returns></returns>
        public static Bitmap RepairBitmap(Bitmap pBitmap, Size pContentSize, int pY)
        {
            try
            {
                if (pBitmap.Height > pContentSize.Height)
                {
                    Bitmap repaired = new Bitmap(pBitmap.Width, pContentSize.Height);
                    Graphics g = Graphics.FromImage(repaired);
                    g.DrawImage(pBitmap, new Rectangle(0, 0, repaired.Width, repaired.Height), new Rectangle(0, (pBitmap.Height - pContentSize.Height) / 2, repaired.Width, repaired.Height), GraphicsUnit.Pixel);
                    g.Dispose();
                    pBitmap.Dispose();
                    return repaired;
                }
                else if (pY + pBitmap.Height > pContentSize.Height)
                {
                    Bitmap repaired = new Bitmap(pBitmap.Width, pContentSize.Height - pY);
                    Graphics g = Graphics.FromImage(repaired);
                    g.DrawImage(pBitmap, new Point(0, 0));
                    g.Dispose();
                    pBitmap.Dispose();
                    return repaired;
                }
                else
                {
                    return pBitmap;
                }
            }
            catch
            {
                return pBitmap;
            }
        }
        #endregion
        /// <summary>
        /// 提供一种背景图片
        /// </summary>
        /// <returns></returns>
        protected Bitmap DrawBackGround()
        {
            //实例化一个画面
            Bitmap pBitmap;
            Graphics pGraphics;
            Size size = parent.ContentSize;
            pBitmap = new Bitmap(size.Width, parent.ContentSize.Height);
            pGraphics = Graphics.FromImage(pBitmap);
            //清除整个绘图面并以黑色填充
            pGraphics.Clear(Color.Black);           
            pGraphics.Dispose();
            return pBitmap;
        }

        /// <summary>
        /// Returns a new bitmap magnified by pZoon; at zoom 1 it returns a clone, so the result is
        /// always separate from the input unless an exception returns the input itself.
        /// </summary>
        public static Bitmap Griding(Bitmap pBit, decimal pZoon)
        {
            try
            {
                if (pBit == null)
                    return null;
                if (pZoon == 1)
                {
                    return (Bitmap)pBit.Clone();
                }
                // Fractional zooms are truncated when sizing: a 10x5 bitmap at 2.5 gives 25x12.
                Bitmap ret = new Bitmap((int)(pBit.Width * pZoon), (int)(pBit.Height * pZoon));
                Graphics graph = Graphics.FromImage(ret);
                graph.Clear(Color.Black);
                //指定像素偏移模式。
                graph.InterpolationMode = InterpolationMode.NearestNeighbor;
                graph.PixelOffsetMode = PixelOffsetMode.Half;
                graph.DrawImage(pBit, new Rectangle(0, 0, ret.Width, ret.Height), new Rectangle(0, 0, pBit.Width, pBit.Height), GraphicsUnit.Pixel);
                if (pZoon < 3)//3倍以下不加网格
                {
                    graph.Dispose();
                    return ret;
                }
                // The grid step is the truncated zoom, so 3.5 draws lines every 3 pixels, which do
                // not line up with the 3.5-pixel blocks; a 16x8 bitmap at 4 gives 64x32 with lines
                // at 0, 4, 8 and so on.
                int zoonInt = (int)pZoon;
                for (int i = 0; i < ret.Width; i+=zoonInt)
                {
                    graph.DrawLine(graypen, i, 0, i, ret.Height);
                }
                for (int i = 0; i < ret.Height; i += zoonInt)
                {
                    graph.DrawLine(graypen, 0, i, ret.Width, i);
                }
                // These two lines close the grid on the right and bottom edges, which the stepped
                // loops may not reach.
                graph.DrawLine(graypen, ret.Width - 1, 0, ret.Width, ret.Height);
                graph.DrawLine(graypen, 0, ret.Height, ret.Width, ret.Height);
                graph.Dispose();
                return ret;
            }
            catch
            {
                return pBit;
            }
        }

        /// <summary>
        /// 仅加点状 灯
        /// </summary>
        /// <param name="pBit"></param>
        /// <param name="pZoon"></param>
        /// <returns></returns>
        public static Bitmap GridingOnly(Bitmap pBit, decimal pZoon)
        {
            if (pZoon == 1)
            {
                return pBit;
            }
            if (pBit == null)
                return null;
            Graphics graph = Graphics.FromImage(pBit);
            if (pZoon < 3)//3倍以下不加网格
            {
                return pBit;
            }
            int zoonInt = (int)pZoon;
            Pen graypen = new Pen(Color.Gray);
            for (int i = 0; i < pBit.Width; i += zoonInt)
            {
                graph.DrawLine(graypen, i, 0, i, pBit.Height);
            }
            for (int i = 0; i < pBit.Height; i += zoonInt)
            {
                graph.DrawLine(graypen, 0, i, pBit.Width, i);
            }
           
            return pBit;
        }

        /// <summary>
        /// 放大图片
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="pZoon"></param>
        /// <returns></returns>
        public static Bitmap MagImage(Bitmap pBit, decimal pZoon)
        {
            if (pZoon == 1)
            {
                return  pBit;
            }
            if (pBit == null)
                return null;
            Bitmap ret = new Bitmap((int)(pBit.Width * pZoon), (int)(pBit.Height * pZoon));
            Graphics graph = Graphics.FromImage(ret);
            graph.Clear(Color.Black);
            //指定像素偏移模式。
            graph.InterpolationMode = InterpolationMode.NearestNeighbor;
            graph.PixelOffsetMode = PixelOffsetMode.Half;
            graph.DrawImage(pBit, new Rectangle(0, 0, ret.Width, ret.Height), new Rectangle(0, 0, pBit.Width, pBit.Height), GraphicsUnit.Pixel);
            return ret;
        }

        #region - 对列子类抽象化的方法 -
        /// <summary>
        /// 读取内容
        /// </summary>
        public abstract void Read();
        /// <summary>
        /// 保存内容
        /// </summary>
        public abstract void Write();

        /// <summary>
        /// 获取当前所有的静态图
        /// </summary>
        /// <returns></returns>
        public abstract IList<Bitmap> GetBitmapList();
        /// <summary>
        /// 图文区下直接影响到参数值的
        /// </summary>
        /// <returns></returns>
        public abstract IList<byte> GetData(int pLength);

        /// <summary>
        /// 获取当前控件的最大宽度
        /// </summary>
        /// <returns></returns>
        public abstract int MaxWidth();

        /// <summary>
        /// Subclasses append their own data under pElement and return an element to the caller.
        /// </summary>
        public abstract System.Xml.XmlElement GetValueXML(System.Xml.XmlElement pElement, System.Xml.XmlDocument pDocument);
        /// <summary>
        /// Subclasses report through the return value whether the node was applied.
        /// </summary>
        public abstract bool SetValueXML(System.Xml.XmlNode pNode);
        #endregion
    }
}
