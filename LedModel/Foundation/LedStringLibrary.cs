/*
 * Describes a character library: pixel size, font, vertical stretch, string encoding and a list of
 * encoding objects, each of which emits its own bytes. The constructor starts that list with an
 * ASCII and a GB2312 encoding, and the StringEncoding setter swaps the non-ASCII entry between
 * GB2312 and Unicode. ToBytes writes a 4-byte header followed by each encoding's bytes in list
 * order. ToBmpDataBytes concatenates each encoding's bitmap data, passing along the running
 * offset. PreviewDraw renders a sample glyph into LastDrawn, and ToXml/ParseXml round-trip the
 * scalar settings and font, with the encoding list rebuilt through the StringEncoding setter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using LedModel.Encoding;
using System.Xml;
using LedModel.Enum;

namespace LedModel.Foundation
{
    /// <summary>
    /// 串行库
    /// </summary>
    [Serializable]
    public class LedStringLibrary
    {

        #region 属性
        /// <summary>
        /// Id
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public byte Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public byte Height { get; set; }

        /// <summary>
        /// 垂直拉伸值
        /// </summary>
        public int VerticalStretch { get; set; }

        /// <summary>
        /// 字体属性
        /// </summary>
        public LedFont Font { get; set; }

        /// <summary>
        /// The constructor and Copy assign this field directly, bypassing the setter, so in those
        /// paths the Encodings list is not adjusted.
        /// </summary>
        private LedModel.Enum.LedStringEncoding stringEncoding;

        /// <summary>
        /// 对应的字符串编码
        /// </summary>
        public LedModel.Enum.LedStringEncoding StringEncoding
        {
            get
            {
                return stringEncoding;
            }
            set
            {
                stringEncoding = value;
                //清除原有的非Ascii编码
                int removeIndex = -1;
                // Finds the first GB2312 or Unicode entry that does not match the new value; only
                // that one entry is replaced.
                for (int i = 0; i < Encodings.Count; i++)
                {

                    if ((Encodings[i].GetType() == typeof(LedModel.Encoding.LedEncodingGB2312) && stringEncoding != LedModel.Enum.LedStringEncoding.GB2312)
                        || (Encodings[i].GetType() == typeof(LedModel.Encoding.LedEncodingUnicode) && stringEncoding != Enum.LedStringEncoding.unicode))
                    {
                        removeIndex = i; break;
                    }
                }
                // With the default list [ASCII, GB2312], setting unicode removes GB2312 and
                // appends a new LedEncodingUnicode, giving [ASCII, Unicode]. Setting GB2312 again
                // finds no mismatch and changes nothing. The replacement is a fresh object, so any
                // state held by the removed entry is lost. If the new value is neither GB2312 nor
                // unicode, the entry is removed and nothing is added.
                if (removeIndex > -1)
                {
                    Encodings.RemoveAt(removeIndex);
                    LedModel.Encoding.LedEncoding newen = null;
                    if (stringEncoding == LedModel.Enum.LedStringEncoding.GB2312)
                    {
                        newen = new LedModel.Encoding.LedEncodingGB2312();
                    }
                    else if (stringEncoding == Enum.LedStringEncoding.unicode)
                    {
                        newen = new LedModel.Encoding.LedEncodingUnicode();
                    }
                    if (newen != null)
                    {
                        Encodings.Add(newen);
                    }
                }
            }
        }

        /// <summary>
        /// 缩放比率
        /// Only float
        /// </summary>
        public Decimal Zoom { get; set; }

        /// <summary>
        /// 对联
        /// </summary>
        public bool Couplet { get; set; }

        /// <summary>
        /// 内部字符编码列表
        /// </summary>
        protected IList<LedModel.Encoding.LedEncoding> Encodings { get; set; }

        /// <summary>
        /// 返回最近一次绘制的位图
        /// </summary>
        public Bitmap LastDrawn { get; set; }
        #endregion

        #region 构造
        /// <summary>
        /// 构造函数
        /// </summary>
        public LedStringLibrary()
        {

            ID = LedService.LedCommon.GetDateTimeNow();
            Width = 0x10;
            Height = 0x10;
            VerticalStretch = 0;
            Font = new LedFont();
            // Written to the field so the setter does not run; it agrees with the GB2312 entry
            // added below.
            stringEncoding = LedModel.Enum.LedStringEncoding.GB2312;

            Zoom = 1.0m;
            Couplet = false;
            Encodings = new List<LedModel.Encoding.LedEncoding>();

            LedEncodingASCII asciiV = new LedEncodingASCII();
            Encodings.Add(asciiV);

            LedEncodingGB2312 gb2312 = new LedEncodingGB2312();
            Encodings.Add(gb2312);

            Font.Size = 12f;
            LastDrawn = null;
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 获取字符串预览的宽高
        /// </summary>
        /// <returns></returns>
        private Size GetStringSize()
        {
            // Width and Height are used as pixel dimensions, 16×16 by default.
            Size size = new Size((int)this.Width, (int)this.Height);
            return size;
        }

        /// <summary>
        /// 生成预览图片
        /// </summary>
        public void PreviewDraw()
        {
            Size size = GetStringSize();
            string pv = "鬏";
            // In couplet mode the sample is rendered to the target size with a background colour;
            // otherwise it is rendered at its natural size.
            Bitmap b = Couplet ? LedService.LedGraphics.GetStringToBitmap(pv, Font.GetFont(), size, LedModel.Const.LedColorConst.Black, LedModel.Const.LedColorConst.Red, Couplet) : LedService.LedGraphics.GetStringToBitmap(pv, Font.GetFont(), LedModel.Const.LedColorConst.Red);
            Bitmap bnew = new Bitmap(size.Width, size.Height);
            Graphics g = Graphics.FromImage(bnew);
            g.Clear(LedModel.Const.LedColorConst.Black);
            // Centres the glyph horizontally, grows its height by 2 × VerticalStretch and shifts
            // it up by VerticalStretch. For example, a 16×16 target, a 12×12 glyph and stretch 1
            // give the rectangle x=2, y=1, width 12, height 14.
            g.DrawImage(b, new Rectangle((size.Width - b.Width) / 2, (bnew.Height - b.Height - VerticalStretch * 2) / 2, b.Width, (b.Height + VerticalStretch * 2)));

            // The previous bitmap is disposed before being replaced, so any caller still holding
            // the old LastDrawn reference holds a disposed bitmap.
            if (LastDrawn != null)
            {
                LastDrawn.Dispose();
                LastDrawn = null;
            }
            LastDrawn = bnew;
            g.Dispose();
            g = null;
        }

        /// <summary>
        /// 将串行信息转为字节数组
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            Size size = GetStringSize();
            IList<byte> bytess = new List<byte>();
            byte[] bytes = null;
            // Header is marker 0x61, encoding, height then width (height first). Encoding blocks
            // follow in list order, so the list order fixes the layout.
            bytess.Add(0x61);
            bytess.Add((byte)stringEncoding);
            bytess.Add((byte)size.Height);
            bytess.Add((byte)size.Width);
            byte[] bs = null;
            for (int i = 0; i < Encodings.Count; i++)
            {
                bs = Encodings[i].ToBytes();
                if (bs != null && bs.Length > 0)
                {
                    for (int k = 0; k < bs.Length; k++) { bytess.Add(bs[k]); }
                    System.Array.Clear(bs, 0, bs.Length);
                }
            }
            bs = null;
            bytes = new byte[bytess.Count];
            bytess.CopyTo(bytes, 0);
            bytess.Clear();
            bytess = null;
            return bytes;
        }

        /// <summary>
        /// 生成添加代码
        /// </summary>
        /// <returns></returns>
        public byte[] ToBmpDataBytes()
        {
            IList<byte> pList = new List<byte>();
            byte[] bytes = null;
            byte[] bs = null;

            for (int i = 0; i < Encodings.Count; i++)
            {
                // pList.Count tells each encoding how many bytes precede its data; for example, if
                // the first encoding emits 100 bytes, the second receives offset 100.
                bs = Encodings[i].ToBmpDataBytes(pList.Count, Font.GetFont(), GetStringSize(), VerticalStretch, Couplet);
                if (bs != null && bs.Length > 0)
                {
                    for (int k = 0; k < bs.Length; k++) { pList.Add(bs[k]); }
                    System.Array.Clear(bs, 0, bs.Length);
                }
            }
            bs = null;
            bytes = new byte[pList.Count];
            pList.CopyTo(bytes, 0);
            pList.Clear();
            pList = null;
            return bytes;
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        /// <param name="stringLibrary"></param>
        public void Copy(LedModel.Foundation.LedStringLibrary stringLibrary)
        {
            this.Width = stringLibrary.Width;
            this.Height = stringLibrary.Height;
            this.VerticalStretch = stringLibrary.VerticalStretch;
            // Copies into the existing Font object, so this.Font must be non-null.
            this.Font.Copy(stringLibrary.Font);
            // Set directly rather than through the setter, because the encoding list is rebuilt
            // from the source just below.
            this.stringEncoding = stringLibrary.stringEncoding;
            this.Zoom = stringLibrary.Zoom;
            this.Couplet = stringLibrary.Couplet;

            Encodings.Clear();
            for (int i = 0; i < stringLibrary.Encodings.Count; i++)
            {
                LedModel.Encoding.LedEncoding newEn = null;
                // Matches exact types only; any other encoding type in the source list is skipped
                // and does not appear in the copy.
                if (stringLibrary.Encodings[i].GetType() == typeof(LedModel.Encoding.LedEncodingASCII))
                {
                    newEn = new LedModel.Encoding.LedEncodingASCII();
                }
                else if (stringLibrary.Encodings[i].GetType() == typeof(LedModel.Encoding.LedEncodingGB2312))
                {
                    newEn = new LedModel.Encoding.LedEncodingGB2312();
                }
                else if (stringLibrary.Encodings[i].GetType() == typeof(LedModel.Encoding.LedEncodingUnicode))
                {
                    newEn = new LedModel.Encoding.LedEncodingUnicode();
                }
                if (newEn != null)
                {
                    newEn.Copy(stringLibrary.Encodings[i]);
                    Encodings.Add(newEn);
                }
            }
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void Dispose()
        {
            // After this call Font and Encodings are null, so the other methods throw if the
            // object is used again.
            if (ID != null)
            {
                ID = null;
            }
            if (Font != null)
            {
                this.Font.Dispose();
                this.Font = null;
            }
            if (Encodings != null)
            {
                for (int i = Encodings.Count - 1; i > -1; i--)
                {
                    LedModel.Encoding.LedEncoding en = Encodings[i];
                    this.Encodings.RemoveAt(i);
                }
                Encodings = null;
            }
            if (LastDrawn != null)
            {
                LastDrawn.Dispose();
                LastDrawn = null;
            }
        }

        /// <summary>
        /// 返回Xml字符串
        /// </summary>
        /// <returns>Xml字符</returns>
        public string ToXml()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The encoding list itself is not written; ParseXml restores it from StringEncoding
            // through the property setter.
            stringBuilder.AppendLine("<StringLibrary>");
            //Id
            stringBuilder.AppendLine("<ID>" + this.ID + "</ID>");
            //宽度
            stringBuilder.AppendLine("<Width>" + this.Width + "</Width>");
            //高度
            stringBuilder.AppendLine("<Height>" + this.Height + "</Height>");
            //垂直拉伸
            stringBuilder.AppendLine("<VerticalStretch>" + VerticalStretch + "</VerticalStretch>");
            //字符编码
            stringBuilder.AppendLine("<StringEncoding>" + (int)StringEncoding + "</StringEncoding>");

            //缩放比率
            stringBuilder.AppendLine("<Zoom>" + this.Zoom + "</Zoom>");
            //对联
            stringBuilder.AppendLine("<Couplet>" + Convert.ToInt32(this.Couplet) + "</Couplet>");
            //字体
            stringBuilder.Append(Font.ToXml());
            stringBuilder.AppendLine("</StringLibrary>");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 解析Xml
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static LedModel.Foundation.LedStringLibrary ParseXml(XmlNode node)
        {
            LedModel.Foundation.LedStringLibrary stringLibrary = new LedModel.Foundation.LedStringLibrary();
            XmlNode child = node.FirstChild;
            if (child != null)
            {
                do
                {
                    string name = child.Name;//节点名称
                    string value = child.InnerText;//节点值
                    switch (name)
                    {
                        case "ID":
                            stringLibrary.ID = value;
                            break;
                        case "Width":
                            stringLibrary.Width = byte.Parse(value);
                            break;
                        case "Height":
                            stringLibrary.Height = byte.Parse(value);
                            break;
                        case "VerticalStretch":
                            stringLibrary.VerticalStretch = int.Parse(value);
                            break;
                        case "StringEncoding":
                            // Goes through the setter, so the default GB2312 entry is swapped for
                            // Unicode when the stored value is unicode.
                            stringLibrary.StringEncoding = (LedModel.Enum.LedStringEncoding)int.Parse(value);
                            break;
                        case "Zoom":
                            stringLibrary.Zoom = decimal.Parse(value);
                            break;
                        case "Couplet":
                            // "1" becomes true and "0" false, mirroring the Convert.ToInt32 used
                            // in ToXml.
                            stringLibrary.Couplet = Convert.ToBoolean(int.Parse(value));
                            break;
                        case "Font":
                            // Replaces the constructor's Font object with a newly parsed one
                            // rather than copying into it.
                            stringLibrary.Font = LedFont.ParseXml(child);
                            break;
                        default:
                            break;
                    }
                    child = child.NextSibling;
                }
                while (child != null);
            }
            return stringLibrary;
        }
        #endregion

    }
}
