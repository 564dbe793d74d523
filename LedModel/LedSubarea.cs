/*
 * Models one rectangular region of a program item that owns a list of LedContent and tracks the
 * selected one through SelectedContent and SelectedIndex, which AddContent, SelectContent,
 * RemoveContent, Copy and the parsers keep in step. Drawing runs the selected content's own draw
 * and then DrawEdge, which lays the content image over the edge frame into LastDrawn under a lock.
 * ToBytes, ToBmpDataBytes and ToContentBytes serialize the contents in list order into
 * little-endian device blocks with absolute offsets, so callers pass where the block will sit.
 * ToXml and ToReadbackXml pair with ParseXml and ParseReadbackXml, and an enabled edge on the
 * parent item shifts the coordinates reported in item space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Xml;

using LedModel.Enum;

namespace LedModel
{
    public class LedSubarea
    {
        #region 事件

        #endregion 事件

        #region 变量
        /// <summary>
        /// Backing field for ParentItem, read directly by ToBytes; its setter also prepares the
        /// selected content's background.
        /// </summary>
        private LedItem parentItem;
        /// <summary>
        /// Lock object taken by DrawEdge while LastDrawn is swapped; Dispose sets it to null, so
        /// drawing must not follow disposal.
        /// </summary>
        private object thisLock;
        #endregion 变量

        #region 构造方法
        /// <summary>
        /// Creates an empty 32 by 16 subarea at the origin; SelectedIndex -1 marks that no content
        /// is selected, and LastDrawn starts as a blank bitmap of that size.
        /// </summary>
        public LedSubarea()
        {
            ID = Foundation.LedCommon.GetDateTimeNow();
            Type = LedSubareaType.Null;
            Width = 32;
            Height = 16;
            X = 0;
            Y = 0;
            LastDrawn = new Bitmap(Width, Height);
            thisLock = new object();

            SelectedIndex = -1;

            Contents = new List<LedContent>();
        }

        /// <summary>
        /// Creates a subarea whose only content is ledContent, selected at index 0; ledContent must
        /// not be null because its ParentSubarea is set at once.
        /// </summary>
        public LedSubarea(int x, int y, int width, int height, LedContent ledContent)
        {
            ID = Foundation.LedCommon.GetDateTimeNow();
            Type = LedSubareaType.Null;
            Width = width;
            Height = height;
            X = x;
            Y = y;
            LastDrawn = new Bitmap(Width, Height);
            thisLock = new object();

            ledContent.ParentSubarea = this;
            SelectedContent = ledContent;
            SelectedIndex = 0;

            Contents = new List<LedContent>();
            Contents.Add(SelectedContent);
        }
        #endregion 构造方法

        #region 属性 
        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 工程项子区域类型
        /// </summary>
        public LedSubareaType Type { get; set; }

        /// <summary>
        /// X坐标
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Y坐标
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Composite image of the selected content inside its edge, replaced by Draw and DrawEdge
        /// and freed by Copy and Dispose.
        /// </summary>
        public Bitmap LastDrawn { get; set; }

        /// <summary>
        /// This class never assigns it; it only disposes it in Dispose.
        /// </summary>
        public Bitmap LastScaleDrawn { get; set; }

        /// <summary>
        /// Point is a struct, so changing the returned value does not move the subarea; assign a
        /// whole new Point instead.
        /// </summary>
        public Point Location
        {
            get { return new Point(X, Y); }
            set { X = value.X; Y = value.Y; }
        }

        public Size Size
        {
            get { return new Size(Width, Height); }
            set { Width = value.Width; Height = value.Height; }
        }

        /// <summary>
        /// Rectangle in the subarea's own coordinates, not shifted by the item edge; IsOverlapping
        /// compares these frames.
        /// </summary>
        public Rectangle Frame
        {
            get { return new Rectangle(X, Y, Width, Height); }
        }

        public LedItem ParentItem
        {
            get { return parentItem; }
            // Besides storing the parent, makes sure the selected content has a background and
            // points its SaveDirectory at the panel's; other contents are left unchanged, and
            // assigning null only clears the field.
            set
            {
                parentItem = value;

                if (parentItem != null && SelectedContent != null)
                {
                    Foundation.LedBackground ledBackground = SelectedContent.Background;

                    if (ledBackground == null)
                    {
                        ledBackground = new Foundation.LedBackground();
                    }

                    if (parentItem.ParentPanel != null)
                    {
                        ledBackground.SaveDirectory = parentItem.ParentPanel.GetSaveDirectory();
                    }

                    SelectedContent.Background = ledBackground;
                }
            }
        }

        /// <summary>
        /// Kept in step with SelectedIndex: when set, SelectedContent is Contents[SelectedIndex],
        /// and -1 with null means nothing is selected.
        /// </summary>
        public LedContent SelectedContent { get; set; }
        public int SelectedIndex { get; set; }
        public IList<LedContent> Contents { get; set; }   

        #endregion 属性

        #region 方法
        #region 内部方法
        /// <summary>
        /// Converts X into item coordinates by adding the edge thickness when the parent item's
        /// edge is enabled, e.g. X 10 with edge height 2 gives 12; otherwise X is returned
        /// unchanged.
        /// </summary>
        public int GetXInItem()
        {
            int x = X;

            if (ParentItem != null && ParentItem.Edge != null && ParentItem.Edge.Enabled)
            {
                x = X + ParentItem.Edge.Height;
            }

            return x;
        }

        /// <summary>
        /// Same shift as GetXInItem applied to Y, also using the edge's Height as its thickness.
        /// </summary>
        public int GetYInItem()
        {
            int y = Y;

            if (ParentItem != null && ParentItem.Edge != null && ParentItem.Edge.Enabled)
            {
                y = Y + ParentItem.Edge.Height;
            }

            return y;
        }

        /// <summary>
        /// Returns 0 instead of throwing when Contents is null, as it is after Dispose.
        /// </summary>
        public int GetContentCount()
        {
            int count = 0;

            if (Contents != null)
            {
                count = Contents.Count;
            }

            return count;
        }

        /// <summary>
        /// Appends the content, claims it by setting ParentSubarea, and selects it; with two
        /// existing contents the new one gets index 2.
        /// </summary>
        public void AddContent(LedContent content)
        {
            content.ParentSubarea = this;
            Contents.Add(content);
            SelectedContent = content;
            SelectedIndex = Contents.Count - 1;
        }

        /// <summary>
        /// With a selected content, lets it render and then composes the edge; with none, replaces
        /// LastDrawn by a blank bitmap of the current Width and Height so the image follows size
        /// changes.
        /// </summary>
        public void Draw()
        {
            if (SelectedContent != null)
            {
                SelectedContent.Draw();
                DrawEdge();
            }
            else
            {
                if (LastDrawn != null)
                {
                    if (LastDrawn.PixelFormat != System.Drawing.Imaging.PixelFormat.Undefined)
                    {
                        LastDrawn.Dispose();
                        LastDrawn = null;
                    }
                }

                LastDrawn = new Bitmap(Width, Height);
            }
        }

        /// <summary>
        /// Like Draw but using the content's preview rendering; with nothing selected it leaves
        /// LastDrawn untouched.
        /// </summary>
        public void PreviewDraw()
        {
            if (SelectedContent != null)
            {
                SelectedContent.PreviewDraw();
                DrawEdge();
            }
        }

        /// <summary>
        /// Acts only when LedGlobal.IsBmpSaveToFile is set, and only on the selected content, not
        /// on the whole list; SaveToFile follows the same rule.
        /// </summary>
        public void LoadFromFile()
        {
            if (LedGlobal.IsBmpSaveToFile)
            {
                if (SelectedContent != null)
                {
                    SelectedContent.LoadFromFile();
                }
            }
        }

        public void SaveToFile()
        {
            if (LedGlobal.IsBmpSaveToFile)
            {
                if (SelectedContent != null)
                {
                    SelectedContent.SaveToFile();
                }
            }
        }

        /// <summary>
        /// Returns false when nothing is selected; otherwise the selected content judges edgeHeight
        /// against this subarea's Width and Height.
        /// </summary>
        public bool CheckEdgeValid(int edgeHeight)
        {
            bool blnValid = false;

            if (SelectedContent != null)
            {
                blnValid = SelectedContent.CheckEdgeValid(Width, Height, edgeHeight);
            }

            return blnValid;
        }

        /// <summary>
        /// 判断是否重叠
        /// </summary>
        public bool IsOverlapping()
        {
            // Scans the parent item's subareas, skipping this instance, and stops at the first
            // whose Frame intersects this one. Rectangles that only touch do not count: frames at
            // (0,0,32,16) and (32,0,32,16) share the line x=32, yet IntersectsWith returns false.
            // Without a parent item the result is false.
            bool blnOverlapping = false;

            if (ParentItem != null && ParentItem.Subareas != null)
            {
                foreach (var subarea in ParentItem.Subareas)
                {
                    if (!subarea.Equals(this))
                    {
                        if (subarea.Frame.IntersectsWith(Frame))
                        {
                            blnOverlapping = true;
                            break;
                        }
                    }
                }
            }

            return blnOverlapping;
        } 

        /// <summary>
        /// Ignores negative indexes; an index at or beyond Contents.Count makes the list indexer
        /// throw, so callers must keep it in range.
        /// </summary>
        public void SelectContent(int index)
        {
            if (index >= 0)
            {
                if ((Contents != null) && (Contents.Count > 0))
                {
                    SelectedContent = Contents[index];

                    SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Removes and disposes the selected content, then selects whatever now sits at the same
        /// index, or the new last one if the removed content was last. With three contents,
        /// removing index 2 selects index 1, while removing index 0 selects the former index 1, now
        /// at 0. When the list becomes empty, SelectedIndex stays -1 and SelectedContent null.
        /// </summary>
        public void RemoveContent()
        {
            int index = SelectedIndex;

            if (Contents != null)
            {
                if (Contents.Contains(SelectedContent))
                {
                    Contents.Remove(SelectedContent);
                }
            }

            if (SelectedContent != null)
                SelectedContent.Dispose();
            SelectedContent = null;

            SelectedIndex = -1;

            int count = Contents.Count;
            if (count > 0)
            {
                if (index < count)
                {
                    SelectedIndex = index;
                }
                else
                {
                    SelectedIndex = count - 1;
                }

                SelectedContent = Contents[SelectedIndex];
            }
        }

        /// <summary>
        /// Pushes the public texts to every content, not only the selected one; SetDataSource does
        /// the same with data sources.
        /// </summary>
        public void SetPublicText(IList<Public.LedPublicText> publicTexts)
        {
            if (Contents != null)
            {
                foreach (var content in Contents)
                {
                    content.SetPublicText(publicTexts);
                }
            }
        }

        public void SetDataSource(IList<DataSource.LedDataSource> dataSources)
        {
            if (Contents != null)
            {
                foreach (var content in Contents)
                {
                    content.SetDataSource(dataSources);
                }
            }
        }

        /// <summary>
        /// Skips subareas whose Type is not String, so other subareas never receive the string
        /// library.
        /// </summary>
        public void SetStringLibrary(Foundation.LedStringLibrary stringLibrary)
        {
            if (Type != LedSubareaType.String)
            {
                return;
            }

            if (Contents != null)
            {
                foreach (var content in Contents)
                {
                    content.SetStringLibrary(stringLibrary);
                }
            }
        }

        /// <summary>
        /// Turns this subarea into a deep copy of subarea: geometry, type, name and image are
        /// copied, its own contents are disposed, and each source content is recreated through the
        /// factory and copied. ID and ParentItem are not copied, so this subarea keeps its identity
        /// and place. A null source leaves it unchanged.
        /// </summary>
        public void Copy(LedSubarea subarea)
        {
            if (subarea == null)
            {
                return;
            }

            Type = subarea.Type;
            Name = subarea.Name;
            Width = subarea.Width;
            Height = subarea.Height;
            X = subarea.X;
            Y = subarea.Y;

            if (subarea.LastDrawn != null)
            {
                if (LastDrawn != null)
                {
                    LastDrawn.Dispose();
                    LastDrawn = null;
                }

                // Cloned so each subarea owns its bitmap and disposing one does not break the
                // other.
                LastDrawn = (Bitmap)subarea.LastDrawn.Clone();
            }

            // Copied as is, while SelectedContent is found below by matching the source
            // selection's content ID.
            SelectedIndex = subarea.SelectedIndex;

            if (subarea.Contents != null)
            {
                if (Contents == null)
                {
                    Contents = new List<LedContent>();
                }

                // The list owns its contents, so old entries are disposed before Clear drops them.
                for (int i = 0; i < Contents.Count; i++)
                {
                    Contents[i].Dispose();
                }

                Contents.Clear();
                SelectedContent = null;

                for (int i = 0; i < subarea.Contents.Count; i++)
                {
                    LedContent content = subarea.Contents[i];

                    LedContent tempContent = Factory.LedContentFactory.CreateContent(content);
                    tempContent.ParentSubarea = this;
                    tempContent.Copy(content);

                    Contents.Add(tempContent);

                    if ((subarea.SelectedContent != null) && (content.ID == subarea.SelectedContent.ID))
                    {
                        SelectedContent = tempContent;
                    }

                    System.Threading.Thread.Sleep(1);
                }
            }
        }

        /// <summary>
        /// Builds the subarea's device block: type byte 11, X, Y, Width, Height and content count
        /// as 16-bit little-endian values, then one 32-bit little-endian offset per content, then
        /// the content blocks in order. offset is the absolute position where this block will
        /// start; each content receives its own absolute start, and isLSeries selects ToLBytes over
        /// ToBytes. Values above 65535 keep only their low 16 bits.
        /// </summary>
        public byte[] ToBytes(int offset, bool isLSeries = false)
        {
            List<byte> lsttmpBytes = new List<byte>();
            byte[] buffer = null;

            lsttmpBytes.Add((byte)11);

            int intItemEdgeHeight = 0;

            // With an enabled item edge, coordinates are written in item space, shifted by the
            // edge height as in GetXInItem and GetYInItem.
            if (parentItem != null && parentItem.Edge != null && parentItem.Edge.Enabled)
            {
                intItemEdgeHeight = parentItem.Edge.Height;

                lsttmpBytes.Add(Convert.ToByte((X + intItemEdgeHeight) & 0xFF));
                lsttmpBytes.Add(Convert.ToByte(((X + intItemEdgeHeight) >> 8) & 0xFF));
                lsttmpBytes.Add(Convert.ToByte((Y + intItemEdgeHeight) & 0xFF));
                lsttmpBytes.Add(Convert.ToByte(((Y + intItemEdgeHeight) >> 8) & 0xFF));
            }
            else
            {
                lsttmpBytes.Add((byte)(X & 0xFF));
                lsttmpBytes.Add((byte)((X >> 8) & 0xFF));
                lsttmpBytes.Add((byte)(Y & 0xFF));
                lsttmpBytes.Add((byte)((Y >> 8) & 0xFF));
            }

            lsttmpBytes.Add((byte)(Width & 0xFF));
            lsttmpBytes.Add((byte)((Width >> 8) & 0xFF));
            lsttmpBytes.Add((byte)(Height & 0xFF));
            lsttmpBytes.Add((byte)((Height >> 8) & 0xFF));

            lsttmpBytes.Add((byte)(Contents.Count & 0xFF));
            lsttmpBytes.Add((byte)((Contents.Count >> 8) & 0xFF));

            List<byte> lsttmpContentBytes = new List<byte>();
            byte[] contentBytes = null;

            for (int i = 0; i < Contents.Count; i++)
            {
                // Absolute start of content i: offset plus the bytes written so far, the offset
                // slots still to come including this one, and earlier content bytes. With offset
                // 100 and two contents, the 11-byte header gives content 0 the start
                // 100+11+8+0=119; if it is 20 bytes, content 1 gets 100+15+4+20=139, matching 19
                // and 39 bytes into the block.
                int intOffSet = offset + lsttmpBytes.Count + 4 * (Contents.Count - i) + lsttmpContentBytes.Count;

                lsttmpBytes.Add((byte)(intOffSet & 0xFF));
                lsttmpBytes.Add((byte)((intOffSet >> 8) & 0xFF));
                lsttmpBytes.Add((byte)((intOffSet >> 16) & 0xFF));
                lsttmpBytes.Add((byte)((intOffSet >> 24) & 0xFF));

                if (isLSeries)
                {
                    contentBytes = Contents[i].ToLBytes(intOffSet);
                }
                else
                {
                    contentBytes = Contents[i].ToBytes(intOffSet);
                }

                if (contentBytes != null && contentBytes.Length > 0)
                {
                    for (int j = 0; j < contentBytes.Length; j++)
                    {
                        lsttmpContentBytes.Add(contentBytes[j]);
                    }

                    Array.Clear(contentBytes, 0, contentBytes.Length);
                }
            }

            contentBytes = null;

            if (lsttmpContentBytes.Count > 0)
            {
                lsttmpBytes.AddRange(lsttmpContentBytes);
                lsttmpContentBytes.Clear();
                lsttmpContentBytes = null;
            }

            buffer = new byte[lsttmpBytes.Count];
            lsttmpBytes.CopyTo(buffer, 0);
            lsttmpBytes.Clear();
             
            lsttmpBytes = null;

            return buffer;
        }

        /// <summary>
        /// Concatenates each content's bitmap data in list order, giving each content dataOffset
        /// plus the bytes already collected as its start; if content 0 yields 512 bytes from
        /// dataOffset 0, content 1 starts at 512. With no data the result is an empty array, not
        /// null.
        /// </summary>
        public byte[] ToBmpDataBytes(LedColorMode colorMode, int dataOffset, int foreGray, int backgroundGray, bool isLSeries)
        {
            IList<byte> lsttmpDataBytes = new List<byte>();
            byte[] buffer = null;
            byte[] tmpBmpDataBytes = null;

            for (int i = 0; i < Contents.Count; i++)
            {
                tmpBmpDataBytes = Contents[i].ToBmpDataBytes(colorMode, dataOffset + lsttmpDataBytes.Count, foreGray, backgroundGray, isLSeries);

                if (tmpBmpDataBytes != null && tmpBmpDataBytes.Length > 0)
                {
                    for (int j = 0; j < tmpBmpDataBytes.Length; j++)
                    {
                        lsttmpDataBytes.Add(tmpBmpDataBytes[j]);
                    }

                    Array.Clear(tmpBmpDataBytes, 0, tmpBmpDataBytes.Length);
                }
            }

            tmpBmpDataBytes = null;

            buffer = new byte[lsttmpDataBytes.Count];
            lsttmpDataBytes.CopyTo(buffer, 0);
            lsttmpDataBytes.Clear();
             
            lsttmpDataBytes = null;

            return buffer;
        }

        /// <summary>
        /// Concatenates all contents' bytes and prefixes the total as a 32-bit little-endian
        /// length, so 300 bytes become 2C 01 00 00 followed by the data, 304 in all. With no bytes
        /// at all it returns null rather than an empty array.
        /// </summary>
        public byte[] ToContentBytes()
        {
            List<byte> lsttmpContentBytes = new List<byte>();
            byte[] buffer = null;
            byte[] contentBytes = null;

            for (int i = 0; i < Contents.Count; i++)
            {
                contentBytes = Contents[i].ToContentBytes();

                if (contentBytes != null && contentBytes.Length > 0)
                {
                    for (int j = 0; j < contentBytes.Length; j++)
                    {
                        lsttmpContentBytes.Add(contentBytes[j]);
                    }

                    Array.Clear(contentBytes, 0, contentBytes.Length);
                }
            }

            contentBytes = null;

            int intContentLength = lsttmpContentBytes.Count;
            if (intContentLength > 0)
            {
                lsttmpContentBytes.Insert(0, (byte)(intContentLength & 0xFF));
                lsttmpContentBytes.Insert(1, (byte)((intContentLength >> 8) & 0xFF));
                lsttmpContentBytes.Insert(2, (byte)((intContentLength >> 16) & 0xFF));
                lsttmpContentBytes.Insert(3, (byte)((intContentLength >> 24) & 0xFF));
                buffer = new byte[lsttmpContentBytes.Count];
                lsttmpContentBytes.CopyTo(buffer, 0);
            }

            lsttmpContentBytes.Clear();
            lsttmpContentBytes = null;

            return buffer;
        }

        /// <summary>
        /// Writes the subarea and each content's XML in list order; ParseXml reads this form back
        /// but selects the first content, so the selection is not kept. Name is escaped through
        /// LedCommon.CharacterEscape and Type is written as its integer.
        /// </summary>
        public string ToXml()
        {
            StringBuilder stb = new StringBuilder();

            stb.AppendLine("<Subarea>");

            stb.AppendLine("<ID>" + ID + "</ID>");
            stb.AppendLine("<Name>" + Foundation.LedCommon.CharacterEscape(Name) + "</Name>");
            stb.AppendLine("<Type>" + Convert.ToInt32(Type) + "</Type>");
            stb.AppendLine("<X>" + X + "</X>");
            stb.AppendLine("<Y>" + Y + "</Y>");
            stb.AppendLine("<Width>" + Width + "</Width>");
            stb.AppendLine("<Height>" + Height + "</Height>");

            for (int i = 0; i < Contents.Count; i++)
            {
                stb.Append(Contents[i].ToXml());
            }

            stb.AppendLine("</Subarea>");

            return stb.ToString();
        }

        /// <summary>
        /// Readback form without the Type element; ParseReadbackXml instead infers Type from the
        /// content types.
        /// </summary>
        public string ToReadbackXml()
        {
            StringBuilder stb = new StringBuilder();

            stb.AppendLine("<Subarea>");

            stb.AppendLine("<ID>" + ID + "</ID>");
            stb.AppendLine("<Name>" + Foundation.LedCommon.CharacterEscape(Name) + "</Name>");
            stb.AppendLine("<X>" + X + "</X>");
            stb.AppendLine("<Y>" + Y + "</Y>");
            stb.AppendLine("<Width>" + Width + "</Width>");
            stb.AppendLine("<Height>" + Height + "</Height>");

            for (int i = 0; i < Contents.Count; i++)
            {
                stb.Append(Contents[i].ToReadbackXml());
            }

            stb.AppendLine("</Subarea>");

            return stb.ToString();
        }

        /// <summary>
        /// Starts from the default constructor, so missing elements keep Type Null, position 0,0
        /// and size 32 by 16, and unknown elements are ignored. Width and Height below 1 are raised
        /// to 1, and a non-numeric value makes int.Parse throw FormatException. The first content
        /// becomes the selection.
        /// </summary>
        public static LedSubarea ParseXml(XmlNode node)
        {
            LedSubarea ledSubarea = new LedSubarea();

            XmlNode tngNode = node.FirstChild;
            if (tngNode != null)
            {
                string strKey = string.Empty;
                string strValue = string.Empty;

                while (tngNode != null)
                {
                    strKey = tngNode.Name;
                    strValue = tngNode.InnerText;

                    switch (strKey)
                    {
                        case "ID":
                            ledSubarea.ID = strValue;
                            break;
                        case "Name":
                            ledSubarea.Name = Foundation.LedCommon.CharacterUnescape(strValue);
                            break;
                        case "Type":
                            ledSubarea.Type = (LedSubareaType)int.Parse(strValue);
                            break;
                        case "X":
                            ledSubarea.X = int.Parse(strValue);
                            break;
                        case "Y":
                            ledSubarea.Y = int.Parse(strValue);
                            break;
                        case "Width":
                            ledSubarea.Width = int.Parse(strValue);

                            if (ledSubarea.Width < 1)
                            {
                                ledSubarea.Width = 1;
                            }

                            break;
                        case "Height":
                            ledSubarea.Height = int.Parse(strValue);

                            if (ledSubarea.Height < 1)
                            {
                                ledSubarea.Height = 1;
                            }

                            break;
                        case "Content":
                            LedContent content = LedContent.ParseXml(tngNode);
                            content.ParentSubarea = ledSubarea;
                            ledSubarea.Contents.Add(content);
                            break;
                    }

                    tngNode = tngNode.NextSibling;
                }
            }

            if (ledSubarea.Contents.Count > 0)
            {
                ledSubarea.SelectedContent = ledSubarea.Contents[0];
                ledSubarea.SelectedIndex = 0;
            }

            return ledSubarea;
        }

        /// <summary>
        /// Border and Background are kept in locals and attached to each later Material, so they
        /// apply only to materials that follow them in the document. Type is inferred from
        /// materials: TextPicture gives Subtitle, Dial gives Dial, Time gives Time, and the last
        /// matching material wins; other types leave Type unchanged.
        /// </summary>
        public static LedSubarea ParseReadbackXml(XmlNode node)
        {
            LedSubarea ledSubarea = new LedSubarea();

            XmlNode tngNode = node.FirstChild;
            if (tngNode != null)
            {
                string strKey = string.Empty;
                string strValue = string.Empty;

                Foundation.LedEdge ledEdge = null;
                Foundation.LedBackground ledBackground = null;

                while (tngNode != null)
                {
                    strKey = tngNode.Name;
                    strValue = tngNode.InnerText;

                    switch (strKey)
                    {
                        case "ID":
                            ledSubarea.ID = strValue;
                            break;
                        case "Name":
                            ledSubarea.Name = Foundation.LedCommon.CharacterUnescape(strValue);
                            break;
                        case "X":
                            ledSubarea.X = int.Parse(strValue);
                            break;
                        case "Y":
                            ledSubarea.Y = int.Parse(strValue);
                            break;
                        case "Width":
                            ledSubarea.Width = int.Parse(strValue);

                            if (ledSubarea.Width < 1)
                            {
                                ledSubarea.Width = 1;
                            }

                            break;
                        case "Height":
                            ledSubarea.Height = int.Parse(strValue);

                            if (ledSubarea.Height < 1)
                            {
                                ledSubarea.Height = 1;
                            }

                            break;
                        case "Border":
                            ledEdge = Foundation.LedEdge.ParseReadbackXml(tngNode);
                            break;
                        case "Background":
                            ledBackground = Foundation.LedBackground.ParseReadbackXml(tngNode);
                            break;
                        case "Material":
                            LedContent content = LedContent.ParseReadbackXml(tngNode);
                            content.ParentSubarea = ledSubarea;
                            content.AddEdge(ledEdge);
                            content.AddBackground(ledBackground);
                            ledSubarea.Contents.Add(content);

                            switch (content.Type)
                            {
                                case LedContentType.TextPicture:
                                    {
                                        ledSubarea.Type = LedSubareaType.Subtitle;
                                    }
                                    break;
                                case LedContentType.Dial:
                                    {
                                        ledSubarea.Type = LedSubareaType.Dial;
                                    }
                                    break;
                                case LedContentType.Time:
                                    {
                                        ledSubarea.Type = LedSubareaType.Time;
                                    }
                                    break;
                            }

                            break;
                    }

                    tngNode = tngNode.NextSibling;
                }
            }

            if (ledSubarea.Contents.Count > 0)
            {
                ledSubarea.SelectedContent = ledSubarea.Contents[0];
                ledSubarea.SelectedIndex = 0;
            }

            return ledSubarea;
        }

        /// <summary>
        /// Frees both bitmaps and every content, then drops the references; Contents, ParentItem
        /// and the lock are null afterwards, so the subarea must not be drawn or serialized again.
        /// </summary>
        public void Dispose()
        {
            if (LastDrawn != null)
            {
                LastDrawn.Dispose();
                LastDrawn = null;
            }

            if (LastScaleDrawn != null)
            {
                LastScaleDrawn.Dispose();
                LastScaleDrawn = null;
            }

            if (Contents != null)
            {
                for (int i = 0; i < Contents.Count; i++)
                {
                    LedContent content = Contents[i];
                    content.Dispose();
                    content = null;
                }

                Contents.Clear();
                Contents = null;
            }

            if (ParentItem != null)
            {
                // Goes through the ParentItem setter, which for null only clears the field.
                ParentItem = null;
            }

            if (thisLock != null)
            {
                thisLock = null;
            }

            if (SelectedContent != null)
            {
                SelectedContent = null;
            }
        }
        #endregion 内部方法

        #region 私有方法  
        /// <summary>
        /// 绘制边框
        /// </summary>
        private void DrawEdge()
        {
            // Under the lock, asks the edge for a frame of this subarea's Size, centers the
            // content's last image on it and stores a clone as LastDrawn. The offset is half the
            // size difference: a 64 by 32 frame with a 60 by 28 content image draws at (2,2). The
            // content image is only composed while a valid LastDrawn exists, which the
            // constructors create; when the edge draws nothing, the current image is kept or a
            // blank one made.
            if ((SelectedContent != null) && (SelectedContent.Edge != null))
            {
                lock (thisLock)
                {
                    Bitmap resultBitmap = SelectedContent.Edge.Draw(Size);

                    if (resultBitmap != null)
                    {
                        Graphics g = Graphics.FromImage(resultBitmap);

                        if (LastDrawn != null)
                        {
                            if ((LastDrawn.PixelFormat != System.Drawing.Imaging.PixelFormat.Undefined) && (SelectedContent.LastDrawn != null) && (SelectedContent.LastDrawn.PixelFormat != System.Drawing.Imaging.PixelFormat.Undefined))
                            {
                                Bitmap tempBmp = (Bitmap)SelectedContent.LastDrawn.Clone();

                                g.DrawImage(tempBmp, new Point((resultBitmap.Width - tempBmp.Width) / 2, (resultBitmap.Height - tempBmp.Height) / 2));

                                tempBmp.Dispose();
                                tempBmp = null;
                            }

                            LastDrawn.Dispose();
                            LastDrawn = null;
                        }

                        // Cloned so resultBitmap and its Graphics can be disposed right after.
                        LastDrawn = (Bitmap)resultBitmap.Clone();

                        g.Dispose();
                        resultBitmap.Dispose();

                        g = null;
                        resultBitmap = null;
                    }
                    else
                    {
                        if (LastDrawn == null || LastDrawn.PixelFormat == System.Drawing.Imaging.PixelFormat.Undefined)
                        {
                            LastDrawn = new Bitmap(Width, Height);
                        }
                    }
                }
            }
        }
        #endregion 私有方法
        #endregion 方法
    }
}
