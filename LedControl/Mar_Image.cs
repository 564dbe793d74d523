/*
 * Provides the picture item of a marquee: the constructor copies the chosen image into the panel
 * folder under a new name and loads it into sourceBitData. Draw reads that stored file again,
 * reverses it when ImageSetting.Opposite is set, and stretches it to ContentSize. The result goes
 * to BitData as one page and is passed to RtfToBmpTool.WriteImageToFile. Read and Write keep
 * bmpList in a per-ID file through MarqueeBitmapFile.
 */
using System;
using System.IO;
using System.Drawing;
using LedGraphics;
using System.Xml;

namespace LedControl
{
    [Serializable]
    public class Mar_Image : LedMarqueeBase
    {
        public override LedmarqueeContentType Type
        {
            get { return LedmarqueeContentType.Picture; }
        }
        #region hide
        /// <summary>
        /// Returns the element it was given, unchanged; SetXmlValue below reads nothing and reports
        /// false.
        /// </summary>
        public override XmlElement GetXmlValue(XmlElement pElement)
        {
            return pElement;
        }

        public override bool SetXmlValue(XmlNode pNode)
        {
            return false;

        }
        #endregion

        #region delg dll
        public override void Read()
        {
            try
            {
                bmpList = MarqueeBitmapFile.Load(LedSystemConst.NowPanelPath + ID + "Marquee_Image.zhc");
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
                // Once the list is saved, each bitmap is disposed and replaced by a 1x1 bitmap, so
                // bmpList keeps its count while the full-size images are released; Read loads them
                // back from the same path.
                MarqueeBitmapFile.Save(LedSystemConst.NowPanelPath + ID + "Marquee_Image.zhc", bmpList);
            for (int i = 0; i < bmpList.Count; i++)
                {
                    bmpList[i].Dispose();
                    bmpList[i] = new Bitmap(1,1);
                }
            }
            catch { }
        }
        #endregion

        public Mar_Image(string pFile)
        {
            Name = "Mar_Image";
            // The stored name is the timestamp plus the source file's extension, e.g. ".png", so
            // the copy keeps its image type.
            FileName = LedSystemConst.GetDatetimNow();
            FileInfo f1 = new FileInfo(pFile);
            FileName += f1.Extension;
            GetSourceBitmap(pFile);
            TobmpSetting = new ToBmpSeting(new Size(1, 1), 0, 0, RtfLineMode.MultiLine);
        }
        public Mar_Image(string pFile, int pParam)
        {
            TobmpSetting = new ToBmpSeting(new Size(1, 1), 0, 0, RtfLineMode.MultiLine);
            Name = "Mar_Image";
            // pFile is appended to the current FileName, and GetSourceBitmap then opens
            // NowPanelPath + FileName, so pFile must name a file that is already in the panel
            // folder.
            FileName +=pFile;
            GetSourceBitmap();
        }
        #region freame
        public void GetSourceBitmap(string pFile)
        {
            LedSystemConst.CompressionBitmap(pFile, LedSystemConst.NowPanelPath + FileName);
            GetSourceBitmap();
        }

        public void GetSourceBitmap()
        {
            Bitmap s = new Bitmap(LedSystemConst.NowPanelPath + FileName);
            sourceBitData = s;
        }
        #endregion

        public override void Draw()
        {
            
            Bitmap TempBmp = new Bitmap(ContentSize.Width, ContentSize.Height);
            if (sourceBitData != null)
            {
                sourceBitData.Dispose();
            }
            // Draw reloads from the stored file on every call, because the bitmap loaded here is
            // disposed at the end of Draw.
            sourceBitData = new Bitmap(LedSystemConst.NowPanelPath + FileName);
            if (ImageSetting.Opposite)
            {
                Bitmap loaded = sourceBitData;
                sourceBitData = LedSystemConst.Reverse(sourceBitData);
                // Reverse may return the same instance; the loaded bitmap is disposed only when a
                // new one came back, so the bitmap still in use stays valid.
                if (sourceBitData != loaded)
                {
                    loaded.Dispose();
                }
            }
            Bitmap img = new Bitmap(sourceBitData);
            Graphics g = Graphics.FromImage(TempBmp);

            g.DrawImage(img, new Rectangle(0, 0, TempBmp.Width, TempBmp.Height),
                new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
            g.Dispose();
            img.Dispose();

            // BitData gets its own copy, separate from the TempBmp passed to the writer below.
            BitData = (Bitmap)TempBmp.Clone();
            TotalPage = 1;
            RtfToBmpTool.WriteImageToFile(TempBmp, 0, 0, this);
            sourceBitData.Dispose();
        }

        public override void ReDraw()
        {
          
            Draw();

        }
    }
}
