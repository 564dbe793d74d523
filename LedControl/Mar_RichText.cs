/*
 * Provides the rich-text item of a marquee. Draw sizes TobmpSetting to ContentSize and loads the
 * stored RTF file into a RichTextBox. RtfToBmpTool then renders the text into pages, and Draw
 * keeps the rendered width and page count. Finally it reads the current page back from the ID's
 * .zhd file into BitData. Read and Write keep bmpList through MarqueeBitmapFile.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using LedGraphics;
using System.Windows.Forms;

namespace LedControl
{
    [Serializable]
    public class Mar_RichText : LedMarqueeBase
    {
        public override XmlElement GetXmlValue(XmlElement pElement)
        {
            return pElement;
        }

        public override bool SetXmlValue(XmlNode pNode)
        {
            return false;

        }

        
        public override void Read()
        {
            try
            {
                bmpList = MarqueeBitmapFile.Load(LedSystemConst.NowPanelPath + ID + "Marquee_RichText.zhc");
            }
            catch 
            {
               
            }
        }
        public override void Write()
        {
            if (!LedSystemConst.IsWriteBitmapToFile)
            {
                return;
            }
            try
            {
                // After saving, each bitmap is disposed and swapped for a 1x1 bitmap, which keeps
                // the list's count while releasing the large images.
                MarqueeBitmapFile.Save(LedSystemConst.NowPanelPath + ID + "Marquee_RichText.zhc", bmpList);
                for (int i = 0; i < bmpList.Count; i++)
                {
                    bmpList[i].Dispose();
                    bmpList[i] = new Bitmap(1, 1);
                }
            }
            catch { }
        }
        public override void Draw()
        {
            // Any failure inside Draw is swallowed, which leaves BitData, TotalPage and NowPage as
            // they were before the call.
            try
            {
                TobmpSetting.Width = ContentSize.Width;
                TobmpSetting.Height = ContentSize.Height;
                // The entry effect decides the line mode that is used to lay out the text.
                TobmpSetting.LineMode = LedSystemConst.GetRtfLineMode(EffectSetting.EntryType);
                RichTextBox rt = new RichTextBox();
                // Loading goes through a copy at this temp path, so the RichTextBox does not read
                // the stored file directly.
                string filetemp = LedSystemConst.NowPanelPath + Temp + "temp" + FileName;
                try
                {
                    File.Copy(LedSystemConst.NowPanelPath + FileName, filetemp, true);
                    rt.LoadFile(filetemp);
                }
                catch (System.Exception)
                {
                    // This fallback runs when the copy or load fails; it loads the stored file
                    // without the temp copy.
                    RichTextBox temp = new RichTextBox();
                    if (!File.Exists(LedSystemConst.NowPanelPath + FileName))    //文件不在时才建一个空文档
                        temp.SaveFile(LedSystemConst.NowPanelPath + FileName);
                    rt.LoadFile(LedSystemConst.NowPanelPath + FileName);
                }
                rt.Select(0, 1);
                
                RtfToBmpTool.RtfToBmps_New(rt.Rtf, TobmpSetting, 0, this);
                rt.Dispose();
                File.Delete(filetemp);
                AllWidth = LedDraw.LastALlWidth;
                TotalPage = RtfToBmpTool.TotalPageCount;
                // Keeps NowPage inside the new page range: with NowPage 4 and TotalPage 3 it
                // becomes 2, and with TotalPage 0 it becomes -1.
                if (NowPage >= TotalPage)
                {
                    NowPage = TotalPage - 1;
                }
                // The page bitmap is read back from the file that was just written for this item's
                // ID and content type.
                BitData = RtfToBmpTool.ReadFromFile(LedSystemConst.NowPanelPath + ID + Type.ToString() + ".zhd", ContentSize, NowPage);
            }
            catch { }
        }

        public override void ReDraw()
        {
            Draw();
        }


        public Mar_RichText(string pFileName)
        {
            Name = "Mar_Richtext";
            FileName = pFileName;
            TobmpSetting = new ToBmpSeting(new Size(1, 1), 0, 0, RtfLineMode.MultiLine);
        }


        public override LedmarqueeContentType Type
        {
            get { return LedmarqueeContentType.Richtext; }
        }
    }
}
