/*
 * A text marquee item. It puts the item's text into a RichTextBox with the chosen font, colour and
 * centre alignment, takes the resulting RTF, and has RtfToBmpTool (or RtfToBmpToolWithSpace when
 * word spacing or Trans901 is set) split it into page bitmaps and a page file. Draw then clamps
 * NowPage into the page range and loads that page into BitData. When
 * LedSystemConst.IsWriteBitmapToFile is set, Write caches the pages as PNG data in an ID-named
 * .zhc file and swaps them for 1x1 placeholders, Read loads them back, and ReDraw runs Draw and
 * then Write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using LedResources;
using System.Threading;
using LedGraphics;

namespace LedControl
{
    [Serializable]
    public class Mar_Text : LedMarqueeBase
    {

        public static bool isNew = false;
        /// <summary>
        /// The text, font and colours to render. It is exposed as Content1 and is separate from the
        /// base class's Content object.
        /// </summary>
        private LedContentElement content;

        #region XMLstring and XMLsave


        /// <summary>
        /// Stores the font settings as one ContentFont attribute in the form Content1.GetValue
        /// produces; SetXmlValue passes it back through SetValue.
        /// </summary>
        public override XmlElement GetXmlValue(XmlElement pElement)
        {
            pElement.SetAttribute("ContentFont", Content1.GetValue());
            return pElement;
        }

        public override bool SetXmlValue(XmlNode pNode)
        {
            Content1.SetValue(LedSystemConst.GetXMLValueString(pNode, "ContentFont"));
            return false;
        }


        #endregion


        #region write



        /// <summary>
        /// Replaces bmpList with the pages in the ID-named .zhc cache. Any failure, such as a
        /// missing file or a truncated stream, is swallowed before the assignment, so bmpList keeps
        /// its old contents.
        /// </summary>
        public override void Read()
        {
            try
            {
                StreamReader r = new StreamReader(LedSystemConst.NowPanelPath + ID + "Marquee_Text.zhc");

                bmpList = ReadBitmapList(r.BaseStream);
                r.Dispose();
            }
            catch (System.Exception)
            {
                ;
            }
        }

        /// <summary>
        /// Does nothing unless IsWriteBitmapToFile is set. A first page only 1 pixel high means the
        /// pages were already swapped for placeholders, and returning then stops the placeholders
        /// from overwriting the cache. An empty list throws on bmpList[0], and the catch skips the
        /// write. After saving, each page is disposed and replaced by a 1x1 bitmap, which keeps the
        /// count PageCount reports while freeing the image memory.
        /// </summary>
        public override void Write()
        {
            if (!LedSystemConst.IsWriteBitmapToFile)
            {
                return;
            }
            try
            {
                if (bmpList[0].Height == 1)
                {
                    return;
                }

                StreamWriter w = new StreamWriter(LedSystemConst.NowPanelPath + ID + "Marquee_Text.zhc");
                WriteBitmapList(w.BaseStream, bmpList);
                w.Dispose();

                for (Int32 i = 0; i < bmpList.Count; i++)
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
        /// The stream holds an Int32 page count, then for each page an Int32 byte length followed
        /// by that many bytes of PNG data. ReadBitmapList reads them back in exactly this order.
        /// </summary>
        private static void WriteBitmapList(Stream stream, IList<Bitmap> list)
        {
            var writer = new BinaryWriter(stream);
            writer.Write(list.Count);
            foreach (Bitmap bmp in list)
            {
                using (var ms = new MemoryStream())
                {
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    writer.Write((int)ms.Length);
                    writer.Write(ms.ToArray());
                }
            }
            writer.Flush();
        }

        private static IList<Bitmap> ReadBitmapList(Stream stream)
        {
            var reader = new BinaryReader(stream);
            int count = reader.ReadInt32();
            IList<Bitmap> list = new List<Bitmap>();
            for (int i = 0; i < count; i++)
            {
                byte[] data = reader.ReadBytes(reader.ReadInt32());
                using (var ms = new MemoryStream(data))
                using (var img = new Bitmap(ms))
                {
                    // Each decoded image is copied into a new Bitmap so it stays usable after its
                    // MemoryStream is disposed; a GDI+ bitmap loaded from a stream needs that
                    // stream to stay open.
                    list.Add(new Bitmap(img));
                }
            }
            return list;
        }


        #endregion
        public override LedmarqueeContentType Type
        {
            get
            {
                return LedmarqueeContentType.Text;
            }
        }


        #region public property

        public LedContentElement Content1
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }

        /// <summary>
        /// Sets the line mode from the entry effect, forcing SingleLine unless it is AllSingle or
        /// VerticalContinuous, and sizes the bitmap settings to ContentSize before rendering; the
        /// page tools read both.
        /// </summary>
        public override void Draw()
        {
            #region 页数

            TobmpSetting.LineMode = LedSystemConst.GetRtfLineMode(EffectSetting.EntryType);
            if (TobmpSetting.LineMode != LedGraphics.RtfLineMode.AllSingle
                && TobmpSetting.LineMode != LedGraphics.RtfLineMode.VerticalContinuous)
            {
                TobmpSetting.LineMode = LedGraphics.RtfLineMode.SingleLine;
            }

            TobmpSetting.Width = ContentSize.Width;
            TobmpSetting.Height = ContentSize.Height;



            #region 获取字体大小

            TobmpSetting.IsOWOC = content.IsOWOC;
            TobmpSetting.Colors = content.Colors;

            var rtb = new RichTextBox();
            rtb.RightMargin = ContentSize.Width;


            rtb.Text = this.content.Content;
            // Empty text becomes a single space so the RTF still yields a page. The TotalPage and
            // AllWidth set here are overwritten by whichever renderer runs next.
            if (string.IsNullOrEmpty(rtb.Text))
            {
                TotalPage = 1;
                NowPage = 0;
                AllWidth = 0;
                rtb.Text = " ";
            }
            rtb.SelectAll();

            rtb.SelectionFont = Content1.Font;
            rtb.SelectionAlignment = HorizontalAlignment.Center;
            rtb.SelectionColor = content.Color;

            #endregion
            // Plain rendering is used only when there is no extra word spacing and Trans901 is
            // off; otherwise the spacing renderer runs and also receives Trans901.
            if (WordSpace == 0 && Trans901 == false)
            {
                DrawLikeRichtextNew(rtb.Rtf);
            }
            else
            {
                DrawWithSpace(rtb.Rtf);
            }
            rtb.Dispose();

            // Clamps NowPage into 0 to TotalPage-1. With 3 pages, a NowPage of 5 becomes 2. With 0
            // pages it becomes -1 and then 0, and a blank ContentSize bitmap is used instead of
            // reading the page file.
            if (NowPage >= TotalPage)
            {
                NowPage = TotalPage - 1;
            }

            if (NowPage < 0)
            {
                NowPage = 0;
            }
            if (TotalPage == 0)
            {
                BitData = new Bitmap(ContentSize.Width, ContentSize.Height);
            }
            else
            {
                BitData = RtfToBmpTool.ReadFromFile(LedSystemConst.NowPanelPath + ID + Type.ToString() + ".zhd", ContentSize, NowPage);
            }
            #endregion
        }

        /// <summary>
        /// Draw must run first, so that Write caches the freshly rendered pages before releasing
        /// them.
        /// </summary>
        public override void ReDraw()
        {
            Draw();
            Write();
        }

        /// <summary>
        /// Renders through LedDraw.GetStringBitmapList. Each returned bitmap is drawn on a black
        /// ContentSize canvas, at the top if it is at least as tall as the canvas and otherwise
        /// centred vertically; a 16-high line on a 32-high canvas starts at y 8. Empty text yields
        /// a single blank page. The intermediate bitmaps are disposed once drawn, and BitData gets
        /// a Clone of the first page, separate from BmpList.
        /// </summary>
        private void StartDraw()
        {
            //头尾框将会成为新画布，宽高发生变化
            var s = this.ContentSize;
            IList<Bitmap> listBmp = new List<Bitmap> { };

            //当数据内容为空时保证采集卡依然能发送一个空指令，
            //并在操作区显示一个空文件
            if (content.Content == "")
            {
                BmpList.Clear();
                BmpList.Add(new Bitmap(s.Width, s.Height));
                BitData = BmpList[0];
                BitData = (Bitmap)BmpList[0].Clone();
                return;

            }

            //传入文字内容，返回图片列表
            var samp = LedGraphics.LedDraw.GetStringBitmapList(this.content.Content, Content1.Font, content.Color, s.Width, s.Height, EffectSetting.EntryType, TextLineSpace);

            AllWidth = LedGraphics.LedDraw.LastALlWidth;

            for (int i = 0; i < samp.Count; i++)
            {

                Bitmap bmp = new Bitmap(s.Width, s.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Black);
                    if (samp[i].Height >= s.Height)
                    {
                        g.DrawImage(samp[i], new Point(0, 0));
                    }
                    else
                    {
                        int nTop = s.Height - samp[i].Height;

                        nTop /= 2;

                        g.DrawImage(samp[i], new Point(0, nTop));
                    }
                }
                listBmp.Add(bmp);
            }
            for (var i = 0; i < samp.Count; i++)
            {
                samp[i].Dispose();
            }
            BmpList = listBmp;
            BitData = (Bitmap)BmpList[0].Clone();

        }

        /// <summary>
        /// Maps half-width characters to full-width. A space becomes U+3000, and each other
        /// character below 127, control characters included, is shifted up by 65248; for example,
        /// 'A' (65) becomes 65313 ('Ａ'). Characters from 127 upward are kept as they are.
        /// </summary>
        public string ToSBC(string input)
        {
            //半角转全角： 
            char[] c = input.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i] == 32)
                {
                    c[i] = (char)12288;
                    continue;
                }
                if (c[i] < 127)
                    c[i] = (char)(c[i] + 65248);
            }
            return new string(c);
        }
        /// <summary>
        /// File-based renderer. It waits one second, copies the saved ID.rtf to a unique name built
        /// from Temp, and loads that copy; if the copy or load fails, it saves an empty RichTextBox
        /// under FileName and loads that instead. On a single-colour panel all text is made red.
        /// Unlike Draw, a NowPage past the last page resets to 0 here, not to the last page.
        /// </summary>
        private void DrawLikeRichtext()
        {
            System.Threading.Thread.Sleep(1000);
            TobmpSetting.Width = ContentSize.Width;
            TobmpSetting.Height = ContentSize.Height;
            TobmpSetting.LineMode = LedSystemConst.GetRtfLineMode(EffectSetting.EntryType);

            string tempFileName = LedSystemConst.NowPanelPath + Temp + "temp" + ID + ".rtf";

            var rtb = new RichTextBox();
            try
            {
                File.Copy(LedSystemConst.NowPanelPath + ID + ".rtf", tempFileName, true);
                rtb.LoadFile(tempFileName);
            }
            catch (Exception)
            {

                var r = new RichTextBox();
                r.SaveFile(LedSystemConst.NowPanelPath + FileName);
                rtb.LoadFile(LedSystemConst.NowPanelPath + FileName);
            }

            rtb.SelectAll();

            rtb.SelectionFont = Content1.Font;

            if (LedSystemConst.Panel.ColorList.Count == 1)
            {
                rtb.SelectAll();
                rtb.SelectionColor = Color.Red;
            }

            if (TobmpSetting.LineMode == RtfLineMode.MultiLine)
            {
                TobmpSetting.LineMode = RtfLineMode.SingleLine;
            }
            LedGraphics.RtfToBmpTool.RtfToBmps_New(rtb.Rtf, TobmpSetting, 0, this);
            rtb.Dispose();
            File.Delete(tempFileName);




            AllWidth = LedGraphics.LedDraw.LastALlWidth;
            TotalPage = RtfToBmpTool.TotalPageCount;

            if (NowPage >= TotalPage)
            {
                NowPage = 0;
            }


            BitData = RtfToBmpTool.ReadFromFile(LedSystemConst.NowPanelPath + ID + Type.ToString() + ".zhd", ContentSize, NowPage);

        }
        /// <summary>
        /// Follows Draw's flow, but also keeps the pages RtfToBmps_New returns in BmpList and gives
        /// an item with an empty FileName a time-based .rtf name. With Trans901 set, it renders the
        /// full-width form of the text (ToSBC) in Content1.Font_Trans90.
        /// </summary>
        private void DrawTextLikeRichtext()
        {
            if (FileName == "")
            {
                FileName = LedSystemConst.GetDatetimNow() + ".rtf";
            }
            TobmpSetting.Width = ContentSize.Width;
            TobmpSetting.Height = ContentSize.Height;


            Font use_font;
            string use_text = "";
            if (Trans901)
            {
                use_text = ToSBC(content.Content);
                use_font = Content1.Font_Trans90;
            }
            else
            {
                use_text = content.Content;
                use_font = Content1.Font;
            }
            var rtb = new RichTextBox();
            rtb.RightMargin = ContentSize.Width;


            rtb.Text = use_text;
            if (string.IsNullOrEmpty(rtb.Text))
            {
                TotalPage = 1;
                NowPage = 0;
                AllWidth = 0;
                rtb.Text = " ";
            }
            rtb.SelectAll();

            rtb.SelectionFont = use_font;
            rtb.SelectionAlignment = HorizontalAlignment.Center;
            rtb.SelectionColor = content.Color;

            TobmpSetting.LineMode = LedSystemConst.GetRtfLineMode(EffectSetting.EntryType);

            if (TobmpSetting.LineMode != LedGraphics.RtfLineMode.AllSingle
                && TobmpSetting.LineMode != LedGraphics.RtfLineMode.VerticalContinuous)
            {
                TobmpSetting.LineMode = LedGraphics.RtfLineMode.SingleLine;
            }

            //获取规格化后的bmp列表，这次bmp列表里面储存的是分页后的bmp编辑
            BmpList = RtfToBmpTool.RtfToBmps_New(rtb.Rtf, TobmpSetting, 0, this);


            TotalPage = RtfToBmpTool.TotalPageCount;
            AllWidth = LedGraphics.LedDraw.LastALlWidth;
            if (NowPage >= TotalPage)
            {
                NowPage = TotalPage - 1;
            }

            if (NowPage < 0)
            {
                NowPage = 0;
            }
            if (TotalPage == 0)
            {
                BitData = new Bitmap(ContentSize.Width, ContentSize.Height);
            }
            else
            {
                BitData = RtfToBmpTool.ReadFromFile(LedSystemConst.NowPanelPath + ID + Type.ToString() + ".zhd", ContentSize, NowPage);
            }
            return;
        }
        /// <summary>
        /// TotalPageCount and LastALlWidth are static results of the last conversion, so they must
        /// be read right after RtfToBmps_New, before any other conversion runs.
        /// </summary>
        private void DrawLikeRichtextNew(string rtf)
        {

            //规范化文件得到数据列表
            BmpList = RtfToBmpTool.RtfToBmps_New(rtf, TobmpSetting, 0, this);
            TotalPage = RtfToBmpTool.TotalPageCount;

            AllWidth = LedGraphics.LedDraw.LastALlWidth;
        }
        /// <summary>
        /// 带字间距的绘制
        /// </summary>
        private void DrawWithSpace(string rtf)
        {
            // AllPage and AllWidth are static results of this call, so they are read immediately
            // afterwards, for the same reason.
            BmpList = RtfToBmpToolWithSpace.RtfToBmpsWithSpace(rtf, TobmpSetting, 0, this.WordSpace, this.Trans901, this);

            TotalPage = RtfToBmpToolWithSpace.AllPage;
            AllWidth = RtfToBmpToolWithSpace.AllWidth;
        }

        #endregion

        /// <summary>
        /// Starts with empty text, a time-based .rtf FileName and a 1x1 MultiLine TobmpSetting;
        /// Draw resizes the settings and resets the line mode before rendering.
        /// </summary>
        public Mar_Text()
        {
            content = new LedContentElement("文本", "", false);
            FileName = LedSystemConst.GetDatetimNow() + ".rtf";
            TobmpSetting = new LedGraphics.ToBmpSeting(new Size(1, 1), 0, 0, RtfLineMode.MultiLine);
            Name = "Mar_Text";
        }
    }
}
