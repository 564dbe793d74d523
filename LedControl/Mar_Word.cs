/*
 * Provides the Word-type item of a marquee. The first constructor copies the chosen file into the
 * panel folder under a timestamp name, and the second only takes the name of the given file. Draw
 * copies sourceBitData and reverses it when ImageSetting.Opposite is set. It then maps the colors
 * to the panel's ColorList, crops the margins and stretches the rest onto one bitmap of
 * ContentSize. That bitmap goes into BmpList, and a clone of it into BitData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using LedGraphics;
using System.Drawing.Imaging;
using System.Xml;
using Aspose.Cells;

namespace LedControl
{
    [Serializable]
    public class Mar_Word : LedMarqueeBase
    {
        #region delg dll
    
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
                bmpList = MarqueeBitmapFile.Load(LedSystemConst.NowPanelPath + ID + "Marquee_Word.zhc");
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
                MarqueeBitmapFile.Save(LedSystemConst.NowPanelPath + ID + "Marquee_Word.zhc", bmpList);
                for (int i = 0; i < bmpList.Count; i++)
                {
                    bmpList[i].Dispose();
                    bmpList[i] = new Bitmap(1, 1);
                }
            }
            catch { }
        }
        #endregion
        public override LedmarqueeContentType Type
        {
            get { return LedmarqueeContentType.Word; }
        }

        /// <summary>
        /// The margins are scaled by lp in Draw before they are used as pixel offsets into the
        /// source bitmap.
        /// </summary>
        private int leftMargin;
        private int rightMargin;
        private int topMargin;
        private int bottomMargin;
        public Mar_Word(string pFile)
        {
            TobmpSetting = new ToBmpSeting(new Size(1, 1), 0, 0, RtfLineMode.MultiLine);
            Name = "Mar_Word";
            FileName = LedSystemConst.GetDatetimNow();
            FileInfo f1 = new FileInfo(pFile);
            FileName += f1.Extension;
            // The copy is made under the new timestamp name plus the original extension.
            f1.CopyTo(LedSystemConst.NowPanelPath + FileName);
            GetSourceBitmap();
        }
        public Mar_Word(string pFile,int pParam)
        {
            TobmpSetting = new ToBmpSeting(new Size(1, 1), 0, 0, RtfLineMode.MultiLine);
            Name = "Mar_Word";
            FileInfo f1 = new FileInfo(pFile);
            // Only the name part of pFile is kept, so the file is looked up under that name in the
            // panel folder.
            FileName = f1.Name;
            GetSourceBitmap();
        }

        private IList<Bitmap> sourceBitmapList = new List<Bitmap>();

        public void GetSourceBitmap()
        {
        }


        public override void Draw()
        {
            // Each margin is multiplied by this factor and truncated to an int; a margin of 10
            // gives (int)17.71 = 17 pixels.
            float lp = 1.7712418f;
            BmpList = new List<Bitmap>();

            // Drawing starts from a copy, so reversing and color mapping do not change
            // sourceBitData.
            Bitmap spp = new Bitmap(sourceBitData);
            if (ImageSetting.Opposite)
            {
                spp = LedSystemConst.Reverse(spp);
            }
            Bitmap b1 = LedSystemConst.BmpToLed(spp, LedSystemConst.Panel.ColorList);
            Bitmap backBmp;
            Graphics g;

                backBmp = new Bitmap(ContentSize.Width, ContentSize.Height);
                g = Graphics.FromImage(backBmp);
                // With a source width of 200 and left and right margins of 10, the crop starts at
                // x = 17 and is 200 - (int)35.42 = 165 pixels wide. That rectangle is stretched to
                // fill the whole content area.
                g.DrawImage(b1, new Rectangle(0, 0, backBmp.Width, backBmp.Height),
                  new Rectangle((int)(leftMargin * lp), (int)(topMargin * lp), spp.Width -
                (int)(rightMargin * lp + leftMargin * lp)
                , spp.Height - (int)(bottomMargin * lp + topMargin * lp)), GraphicsUnit.Pixel);
                BmpList.Add(backBmp);
      
            // BmpList holds exactly one bitmap here, so index 0 is the whole content.
            BitData = (Bitmap)BmpList[0].Clone();

        }
     
        public override void ReDraw()
        {
            Draw();
        }

        #region delg dll
        /// <summary>
        /// The file is read fully into memory and its reader is closed before the Bitmap is built.
        /// The returned bitmap therefore depends only on the in-memory bytes and not on the open
        /// file.
        /// </summary>
        public static Bitmap loadBitmapFromFile(string path)
        {
            BinaryReader br = new BinaryReader(File.Open(path, FileMode.Open));
            FileInfo fi = new FileInfo(path);
            byte[] bytes = br.ReadBytes((int)fi.Length);

            br.Close();
            return new Bitmap(new MemoryStream(bytes));
        }


        #endregion
    }
}
