/*
 * Abstract base for one marquee content item on an LED panel: it keeps the state every item shares
 * (edge frame, background, entry/exit effect, bitmap-conversion settings, pages), and subclasses
 * supply rendering and their own persistence. GetEdgeValue and SetEdgeValue write and read that
 * shared state as attributes on a single XML element, each finishing by calling the subclass's
 * GetXmlValue or SetXmlValue for its own fields. GetData turns the rendered page file into a data
 * element for the panel, wrapping the work in Read and Write when bitmaps are cached on disk.
 * Dissection cuts a large bitmap into panel-sized pages and writes each one through RtfToBmpTool.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using LedResources;
using LedGraphics;

namespace LedControl
{
    [Serializable]
    public abstract class LedMarqueeBase
    {
        /// <summary>
        /// Also serves as the key in every file name built from it (page files ending .zhd, cache
        /// files ending .zhc). SetEdgeValue overwrites it with the saved ID, so a reloaded item
        /// finds the files it wrote earlier.
        /// </summary>
        public string ID = LedSystemConst.GetDatetimNow();

        private int wordSpace;
        /// <summary>
        /// Backing field of Trans901. Mar_Text.Draw uses the word-spacing renderer whenever this is
        /// true, even when WordSpace is zero.
        /// </summary>
        private bool Trans90 = false;
        private bool needFullDraw = false;
        private int totalPage;

        /// <summary>
        /// Line spacing is kept as a string and passed unchanged to LedDraw; it defaults to "1".
        /// </summary>
        private string textLineSpace = "1";
        private int allWidth;
        private LedBackground background = new LedBackground();
        /// <summary>
        /// Backing field of NowPage, the zero-based index of the page on display.
        /// </summary>
        private int nowContentIndex;

        private int elementNum;


        private int displayNowPage;
        private int pageCount;

        /// <summary>
        /// 点阵设置
        /// </summary>
        private LedGraphics.ToBmpSeting tobmpSetting;
        private LedEffectSetting effectSetting = new LedEffectSetting();
        private LedMarqueeImageInfo imageSetting;

        /// <summary>
        /// Starts from LedSystemConst.DefaultEdgeData.Clone() rather than the shared object. When
        /// IsUseEdge is set, ContentSize shrinks the drawing area by this edge's height on every
        /// side.
        /// </summary>
        private LedEdgeData edge = LedSystemConst.DefaultEdgeData.Clone();
        /// <summary>
        /// Holds the rendered pages, one bitmap per page. It is protected so subclasses can swap in
        /// a list read back from the disk cache, and PageCount reports its Count.
        /// </summary>
        protected IList<Bitmap> bmpList = new List<Bitmap> { };
        private string fileName = "";
        /// <summary>
        /// The owning content. GetData and ContentSize use parent.Parent for position and size, and
        /// parent.Parent.Parent.ParentPanel for the colour list, so this must be set before either
        /// is used.
        /// </summary>
        private LedContent parent;
        private Bitmap bitData;
        protected Bitmap sourceBitData;
        private object content;
        private string name;

        #region public method

        #region XMLstring and XMLsave

        /// <summary>
        /// Read and Write are the disk-cache hooks that GetData calls around data extraction when
        /// LedSystemConst.IsWriteBitmapToFile is set.
        /// </summary>
        public abstract void Read();
        public abstract void Write();
        /// <summary>
        /// Hooks for type-specific XML attributes, called at the end of GetEdgeValue and
        /// SetEdgeValue on the same element.
        /// </summary>
        public abstract XmlElement GetXmlValue(XmlElement pElement);
        public abstract bool SetXmlValue(XmlNode pNode);


        #endregion
        #endregion

        #region public property

        public abstract LedmarqueeContentType Type { get; }
        /// <summary>
        /// Draw renders the pages into BmpList and BitData; ReDraw also lets the subclass persist
        /// the result.
        /// </summary>
        public abstract void Draw();

        public abstract void ReDraw();

        /// <summary>
        /// Writes the shared state as flat attributes on pElement. The attribute names must match
        /// the ones SetEdgeValue reads, so renaming one side alone loses that value on reload. A
        /// missing TobmpSetting is first replaced with a 1x1 one, because its Height, OffsetY and
        /// StretchY are read further down.
        /// </summary>
        public void GetEdgeValue(XmlElement pElement)
        {
            if (tobmpSetting == null)
            {
                tobmpSetting = new ToBmpSeting(new Size(1, 1));
            }
            pElement.SetAttribute("MarqueeType", Type.ToString());
            pElement.SetAttribute("NeedFullDraw", NeedFullDraw.ToString());
            pElement.SetAttribute("TotalPage", TotalPage.ToString());

            pElement.SetAttribute("LedEdgeIndex", Edge.LedEdgeIndex.ToString());
            pElement.SetAttribute("EdgeHeight", Edge.Height.ToString());
            pElement.SetAttribute("IsUseEdge", Edge.IsUseEdge.ToString());
            pElement.SetAttribute("LedEdgeMode", Edge.LedEdgeMode.ToString());
            pElement.SetAttribute("LedEdgeSpeed", Edge.LedEdgeSpeed.ToString());

            //背景信息
            pElement.SetAttribute("BackBackDisplayName", Background.BackDisplayName);
            pElement.SetAttribute("BackBackname", Background.Backname);
            pElement.SetAttribute("BackBackString", Background.BackString);
            pElement.SetAttribute("BackFileName", Background.FileName);
            pElement.SetAttribute("BackFileType", Background.FileType);
            pElement.SetAttribute("BackID", Background.ID);
            pElement.SetAttribute("BackIsBackgroundRead", Background.IsBackgroundRead.ToString());
            pElement.SetAttribute("BackIsChanged", Background.IsChanged.ToString());
            pElement.SetAttribute("BackIsUseBackground", Background.IsUseBackground.ToString());
            pElement.SetAttribute("BackModel", Background.Model.ToString());
            pElement.SetAttribute("BackMovieBackgroundParamName", Background.MovieBackgroundParamName);
            pElement.SetAttribute("BackSpeed", Background.Speed.ToString());
            pElement.SetAttribute("BackUseGif", Background.UseGif.ToString());
            // This reads the field directly. The Background getter calls above have already
            // replaced a null field with a new LedBackground, so it is not null here.
            pElement.SetAttribute("TotalPageNum", background.TotalPage.ToString());

            pElement.SetAttribute("EntrySpeed", EffectSetting.EntrySpeed.ToString());
            pElement.SetAttribute("EntryType", EffectSetting.EntryType.ToString());
            pElement.SetAttribute("ExitSpeed", EffectSetting.ExitSpeed.ToString());
            pElement.SetAttribute("ExitTyep", EffectSetting.ExitTyep.ToString());
            pElement.SetAttribute("EntryID", EffectSetting.ID.ToString());
            pElement.SetAttribute("LoopTimes", EffectSetting.LoopTimes.ToString());
            pElement.SetAttribute("StayTime", EffectSetting.StayTime.ToString());
            pElement.SetAttribute("StayTimeIndex", EffectSetting.StayTimeIndex.ToString());

            pElement.SetAttribute("Content", Content.ToString());
            pElement.SetAttribute("FileName", FileName);
            pElement.SetAttribute("ID", ID);
            pElement.SetAttribute("ImageSetting.Opposite", ImageSetting.Opposite.ToString());
            pElement.SetAttribute("Name", Name);
            pElement.SetAttribute("NowPage", NowPage.ToString());
            pElement.SetAttribute("PageCount", PageCount.ToString());

            // Only Height, OffsetY and StretchY of the bitmap settings are saved, and SetEdgeValue
            // restores only OffsetY and StretchY. Mar_Text's Draw recomputes Height from
            // ContentSize.
            pElement.SetAttribute("TobmpSettingHeight", TobmpSetting.Height.ToString());
            pElement.SetAttribute("TobmpSettingOffsetY", TobmpSetting.OffsetY.ToString());
            pElement.SetAttribute("TobmpSettingStretchY", TobmpSetting.StretchY.ToString());
            pElement.SetAttribute("TobmpSettingType", Type.ToString());
            pElement.SetAttribute("Trans901", Trans901.ToString());
            pElement.SetAttribute("WordSpace", wordSpace.ToString());
            pElement.SetAttribute("TextLineSpace", TextLineSpace);

            GetXmlValue(pElement);

            pElement = GetXmlValue(pElement);
        }

        /// <summary>
        /// Builds a name fragment for temporary files. It is the current time as digits (year, then
        /// two-digit month, day, hour, minute and second, then three-digit milliseconds) followed
        /// by a random number from 0 to 999999998; for example, 9:05:07.042 contributes 090507042.
        /// The generator is seeded from a new Guid's hash, so two calls in the same millisecond are
        /// unlikely to get the same suffix.
        /// </summary>
        public static string Temp
        {
            get
            {

                DateTime d = DateTime.Now;
                //出于考虑临时文件不会重名
                string s = d.Year.ToString();
                s += d.Month.ToString("D2");
                s += d.Day.ToString("D2");

                s += d.Hour.ToString("D2");
                s += d.Minute.ToString("D2");
                s += d.Second.ToString("D2");

                s += d.Millisecond.ToString("D3");

                var ra = new Random(Guid.NewGuid().GetHashCode());
                s += ra.Next(0, 999999999).ToString();

                return s;
            }
        }

        /// <summary>
        /// Restores the shared state from the attributes GetEdgeValue wrote, then lets the subclass
        /// read its own attributes through SetXmlValue; it returns false in every case. Background,
        /// EffectSetting, ImageSetting, Edge and TobmpSetting are filled in place, so Edge and
        /// TobmpSetting must already be non-null (Mar_Text's constructor creates TobmpSetting).
        /// </summary>
        public bool SetEdgeValue(XmlNode pNode)
        {

            NeedFullDraw = LedSystemConst.GetXMLValueBoolean(pNode, "NeedFullDraw");
            TotalPage = LedSystemConst.GetXMLValueInt32(pNode, "TotalPage");

            Background.BackDisplayName = LedSystemConst.GetXMLValueString(pNode, "BackBackDisplayName");
            Background.Backname = LedSystemConst.GetXMLValueString(pNode, "BackBackname");
            Background.BackString = LedSystemConst.GetXMLValueString(pNode, "BackBackString");
            Background.FileName = LedSystemConst.GetXMLValueString(pNode, "BackFileName");
            Background.FileType = LedSystemConst.GetXMLValueString(pNode, "BackFileType");
            Background.ID = LedSystemConst.GetXMLValueString(pNode, "BackID");
            Background.IsBackgroundRead = LedSystemConst.GetXMLValueBoolean(pNode, "BackIsBackgroundRead");
            // The background is always marked as changed after loading; the saved flag is not
            // read.
            Background.IsChanged = true;
            Background.IsUseBackground = LedSystemConst.GetXMLValueBoolean(pNode, "BackIsUseBackground");
            Background.Model = LedSystemConst.GetXMLValueInt32(pNode, "BackModel");
            Background.MovieBackgroundParamName = LedSystemConst.GetXMLValueString(pNode, "BackMovieBackgroundParamName");
            Background.Speed = LedSystemConst.GetXMLValueInt32(pNode, "BackSpeed");
            Background.UseGif = LedSystemConst.GetXMLValueBoolean(pNode, "BackUseGif");
            background.TotalPage = LedSystemConst.GetXMLValueInt32(pNode, "TotalPageNum");

            EffectSetting.EntrySpeed = LedSystemConst.GetXMLValueByte(pNode, "EntrySpeed");
            EffectSetting.EntryType = LedSystemConst.GetXMLValueByte(pNode, "EntryType");
            EffectSetting.ExitSpeed = LedSystemConst.GetXMLValueByte(pNode, "ExitSpeed");
            EffectSetting.ExitTyep = LedSystemConst.GetXMLValueByte(pNode, "ExitTyep");
            EffectSetting.ID = LedSystemConst.GetXMLValueString(pNode, "EntryID");
            EffectSetting.LoopTimes = LedSystemConst.GetXMLValueInt32(pNode, "LoopTimes");
            EffectSetting.StayTime = LedSystemConst.GetXMLValueInt32(pNode, "StayTime");
            EffectSetting.StayTimeIndex = LedSystemConst.GetXMLValueInt32(pNode, "StayTimeIndex");

            Content = LedSystemConst.GetXMLValueString(pNode, "Content");
            FileName = LedSystemConst.GetXMLValueString(pNode, "FileName");
            ID = LedSystemConst.GetXMLValueString(pNode, "ID");
            ImageSetting.Opposite = LedSystemConst.GetXMLValueBoolean(pNode, "ImageSetting.Opposite");
            Name = LedSystemConst.GetXMLValueString(pNode, "Name");

            // Display always restarts at the first page on load; the saved NowPage is not read.
            NowPage = 0;
            // PageCount's getter returns BmpList.Count, so this saved value does not change the
            // count it reports.
            PageCount = LedSystemConst.GetXMLValueInt32(pNode, "PageCount");

            TobmpSetting.OffsetY = LedSystemConst.GetXMLValueInt32(pNode, "TobmpSettingOffsetY");
            TobmpSetting.StretchY = LedSystemConst.GetXMLValueInt32(pNode, "TobmpSettingStretchY");

            Edge.LedEdgeIndex = LedSystemConst.GetXMLValueInt32(pNode, "LedEdgeIndex");
            Edge.LedEdgeMode = LedSystemConst.GetXMLValueInt32(pNode, "LedEdgeMode");
            Edge.LedEdgeSpeed = LedSystemConst.GetXMLValueInt32(pNode, "LedEdgeSpeed");
            Edge.IsUseEdge = LedSystemConst.GetXMLValueBoolean(pNode, "IsUseEdge");

            wordSpace = LedSystemConst.GetXMLValueInt32(pNode, "WordSpace");
            Trans901 = LedSystemConst.GetXMLValueBoolean(pNode, "Trans901");
            TextLineSpace = LedSystemConst.GetXMLValueString(pNode, "TextLineSpace");
            SetXmlValue(pNode);

            return false;
        }

        #endregion

        #region Public properties

        public int WordSpace
        {
            get { return wordSpace; }
            set { wordSpace = value; }
        }
        public bool Trans901
        {
            get { return Trans90; }
            set { Trans90 = value; }
        }
        public int TotalPage
        {
            get
            {
                return totalPage;
            }
            set
            {
                totalPage = value;
            }
        }
        public bool NeedFullDraw
        {
            get
            {
                return needFullDraw;
            }
            set
            {
                needFullDraw = value;
            }
        }
        public string TextLineSpace
        {
            get { return textLineSpace; }
            set { textLineSpace = value; }
        }
        public int AllWidth
        {
            get
            {
                return allWidth;
            }
            set
            {
                allWidth = value;
            }
        }

        /// <summary>
        /// Creates a default LedBackground when the field is null, so this property never returns
        /// null.
        /// </summary>
        public LedBackground Background
        {
            get
            {
                if (background == null)
                {
                    background = new LedBackground();
                }

                return background;
            }
            set
            {
                background = value;
            }
        }
        /// <summary>
        /// Appends this item's display data to pData. WifiText items are handed to
        /// Mar_TextWifi.GetWifiData, which works from in-memory bitmaps. Other types build one
        /// LedDataElement from the page file NowPanelPath + ID + Type + ".zhd", sized by
        /// ContentSize and placed at the parent's absolute X and Y. With IsWriteBitmapToFile set,
        /// Read restores the cached bitmaps first and Write caches and releases them afterwards, so
        /// this pair must stay around the extraction.
        /// </summary>
        public void GetData(ref ProcessDataClass pData, bool isColorful = false)
        {
            if (Type == LedmarqueeContentType.WifiText)
            {
                var wifitext = (Mar_TextWifi)this;
                wifitext.GetWifiData(ref pData);
                return;
            }

            if (LedSystemConst.IsWriteBitmapToFile)
            {
                Read();
            }


            IList<LedDataElement> elementList = new List<LedDataElement> { };
            elementList.Add(new LedDataElement(0, 0, 0, LedSystemConst.NowPanelPath + ID + Type + ".zhd", 1, edge, ContentSize, TotalPage, isGetDataByCol(LedSystemConst.Panel, effectSetting.EntryType), parent.Parent.GetAbsoluteX, parent.Parent.GetAbsoluteY));

            // Only one element is built, so ElementNum becomes 1 for every item that reaches this
            // line.
            elementNum = elementList.Count;
            LedSystemConst.GetDataFromElementList(elementList, ref pData, parent.Parent.Parent.ParentPanel.ColorList, isColorful);

            if (LedSystemConst.IsWriteBitmapToFile)
            {
                Write();
            }
        }

        /// <summary>
        /// Returns true only for entry types 3 and 4 on the ZH_E5 to ZH_E8 and ZH_U5 to ZH_U8
        /// models. For example, type 3 on ZH_E6 gives true, while type 3 on another model, or type
        /// 2 on ZH_E6, gives false. GetData passes the result to LedDataElement.
        /// </summary>
        private bool isGetDataByCol(LedPanel Panel, int pEntryType)
        {
            if (pEntryType != 3 && pEntryType != 4)
            {
                return false;
            }
            if (Panel.LedModel == LedModel.ZH_E5 || Panel.LedModel == LedModel.ZH_E6
                 || Panel.LedModel == LedModel.ZH_E7 || Panel.LedModel == LedModel.ZH_E8
                || Panel.LedModel == LedModel.ZH_U5 || Panel.LedModel == LedModel.ZH_U6
                || Panel.LedModel == LedModel.ZH_U7 || Panel.LedModel == LedModel.ZH_U8)
            {
                return true;
            }
            return false;
        }

        public int ElementNum
        {
            get { return elementNum; }
            set { elementNum = value; }
        }
        public int NowPage
        {
            get
            {
                return nowContentIndex;
            }
            set
            {
                nowContentIndex = value;
            }
        }
        public int DisplayNowPage
        {
            get
            {
                return displayNowPage;
            }
            set
            {
                displayNowPage = value;
            }
        }
        /// <summary>
        /// Reports BmpList.Count, the number of pages currently held in the list.
        /// </summary>
        public int PageCount
        {
            get
            {
                return BmpList.Count;
            }
            set
            {
                pageCount = value;
            }
        }

        /// <summary>
        /// Cuts pBit into pages of pSize, left to right and then top to bottom, writes each with
        /// its page number through RtfToBmpTool.WriteImageToFile, and returns how many it wrote. A
        /// narrower last column is centred horizontally, and a shorter last row sits at the top of
        /// its canvas. For example, 100x40 into 64x32 gives page 0 (x 0 to 63), page 1 (36 wide,
        /// drawn at x 14), then pages 2 and 3 from the 8-pixel strip below: 4 pages. pBit is
        /// disposed on every return.
        /// </summary>
        public static int Dissection(Bitmap pBit, Size pSize, int pNowPage, bool fullDraw, LedMarqueeBase pBase)
        {
            int devHeight = pBit.Height;
            int pagenum = 0;

            int nowy = 0;
            int nowx = 0;
            while (devHeight > 0)
            {
                nowx = 0;

                int nowHeight = devHeight >= pSize.Height ? pSize.Height : devHeight;//确定高度

                int nowWidth = pBit.Width;

                while (nowWidth > 0)
                {
                    // 按顺序，左->右，上->下
                    int width;
                    if (nowWidth >= pSize.Width) //确定当前宽
                    {
                        width = pSize.Width;
                    }
                    else
                    {
                        width = nowWidth;
                    }

                    Bitmap canvasBmp = new Bitmap(pSize.Width, pSize.Height);

                    Graphics g = Graphics.FromImage(canvasBmp);
                    int sx = (pSize.Width - width) / 2;
                    int sy = 0;

                    g.DrawImage(pBit, new Rectangle(sx, sy, width, nowHeight), new Rectangle(nowx, nowy, width, nowHeight), GraphicsUnit.Pixel);
                    RtfToBmpTool.WriteImageToFile(canvasBmp, pagenum, 0, pBase);
                    pagenum++;
                    // Unless fullDraw is set, this stops right after writing page pNowPage, so
                    // only pages 0 to pNowPage exist; for example, pNowPage 1 returns 2.
                    if (pagenum == pNowPage + 1 && !fullDraw)
                    {
                        pBit.Dispose();
                        return pagenum;
                    }
                    nowWidth -= width;
                    nowx += pSize.Width; //每次横向上x坐标边界范围+pSize.Width
                }

                devHeight -= pSize.Height;
                nowy += pSize.Height; //每次纵向向下y坐标边界范围+pSize.Height
            }

            pBit.Dispose();
            return pagenum;
        }
        public LedEffectSetting EffectSetting
        {
            get
            {
                return effectSetting;
            }
            set
            {
                effectSetting = value;
            }
        }
        public LedGraphics.ToBmpSeting TobmpSetting
        {
            get
            {
                return tobmpSetting;
            }
            set
            {
                tobmpSetting = value;
            }
        }

        /// <summary>
        /// The drawing area inside the edge. It is the size of parent.Parent, minus twice the edge
        /// height in each direction when an edge is in use; for example, 128x32 with edge height 2
        /// gives 124x28. With no edge, or IsUseEdge off, the full size is returned.
        /// </summary>
        public Size ContentSize
        {
            get
            {
                if (edge == null)
                {
                    return parent.Parent.Size;
                }
                if (!edge.IsUseEdge)
                {
                    return parent.Parent.Size;
                }

                Size ls = parent.Parent.Size;
                return new Size(ls.Width - edge.Height * 2, parent.Parent.Size.Height - edge.Height * 2);

            }
        }
        public LedEdgeData Edge
        {
            get
            {
                return edge;
            }
            set
            {
                edge = value;
            }
        }

        /// <summary>
        /// Created on first access, so GetEdgeValue and SetEdgeValue can use Opposite without a
        /// null check.
        /// </summary>
        public LedMarqueeImageInfo ImageSetting
        {
            get
            {
                if (imageSetting == null)
                {
                    imageSetting = new LedMarqueeImageInfo();
                }
                return imageSetting;
            }
            set
            {
                imageSetting = value;
            }
        }
        public IList<Bitmap> BmpList
        {
            get
            {
                return bmpList;
            }
            set
            {
                bmpList = value;
            }
        }

        public LedContent Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public Bitmap BitData
        {
            get
            {
                return bitData;
            }
            set
            {
                bitData = value;
            }
        }
        /// <summary>
        /// Returns "" instead of null, so the ToString() call in GetEdgeValue works on an item with
        /// no content set.
        /// </summary>
        public object Content
        {
            get
            {
                if (content == null)
                {
                    return "";
                }
                return content;
            }
            set
            {
                content = value;
            }
        }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        #endregion
    }
}
