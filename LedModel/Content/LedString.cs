/*
 * Represents a text content item for an LED program. It holds the font, character encoding,
 * vertical stretch, color and two loop counters. PreviewDraw has the background element render the
 * text into a bitmap and caches it. SetBmpList then wraps that cached bitmap, so it yields frames
 * only after a preview has run. Settings round-trip through XML via ToSettingXml and
 * ParseSettingXml, and ToTypeLBytes packs them into a 12-byte L-mode header. The two counters
 * limit each other: a setter rejects any value whose product with the other, times two, exceeds
 * 16000.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Xml;
using LedModel.Const;
using LedModel.Element.String;
using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Content
{
    /// <summary>
    /// 文本
    /// </summary>
    public class LedString : LedContent
    {
        /// <summary>
        /// Bitmap returned by StringBackground.Draw in PreviewDraw. SetBmpList hands it on as the
        /// single frame, and Dispose releases it.
        /// </summary>
        private Bitmap bmpStringBackground;
        /// <summary>
        /// 内部循环数量，每屏行数
        /// </summary>
        private int numberCount;
        /// <summary>
        /// 内部循环次数-高速计数器
        /// </summary>
        private int eachNumber;
        private object thisLock;

        public LedString()
        {
            // The ID becomes the decimal string of a CRC16 of the inherited ID. ToTypeLBytes
            // parses it back with int.Parse, so it must stay a decimal number.
            this.ID = LedCommon.GetCrc16(this.ID).ToString();
            Type = LedContentType.String;
            // With EntryMode 0, GetLineMode returns Others until the effect is changed.
            EffectsSetting.EntryMode = 0;

            VerticalStretch = 0;
            StringEncoding = LedStringEncoding.GB2312;
            Font = new LedFont();
            Font.Size = 12;
            ForeColor = LedColorConst.Red;

            // The defaults give 1 * 50 * 2 = 100, well inside the 16000 limit that both setters
            // enforce.
            numberCount = 1;
            eachNumber = 50;

            bmpStringBackground = null;

            thisLock = new object();

            // The background is also added to Elements so base-class element handling sees it.
            // SetElements later rebinds this property from that list.
            StringBackground = new LedStringBackground();
            Elements.Add(StringBackground);
        }

        /// <summary>
        /// 字型拉伸：1~64
        /// </summary>
        public int VerticalStretch
        {
            get;
            set;
        }

        /// <summary>
        /// 字库位置
        /// </summary>
        public LedStringEncoding StringEncoding
        {
            get;
            set;
        }

        /// <summary>
        /// 字体
        /// </summary>
        public LedFont Font
        {
            get;
            set;
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        public Color ForeColor
        {
            get;
            set;
        }

        /// <summary>
        /// 内部循环数量
        /// </summary>
        public int NumberCount
        {
            get
            {
                return this.numberCount;
            }

            set
            {
                int size = value;
                // Only values from 1 to 250 whose product with eachNumber times two stays at or
                // under 16000 are accepted; others are silently ignored. For example, with
                // eachNumber 50, a value of 160 gives 16000 and is kept, while 200 gives 20000 and
                // is dropped.
                if (size <= 250 && size > 0 && (size * this.eachNumber * 2) <= 16000)
                {
                    this.numberCount = size;
                }
            }
        }

        /// <summary>
        /// 内部循环次数
        /// </summary>
        public int EachNumber
        {
            get
            {
                return this.eachNumber;
            }

            set
            {
                int size = value;
                // Accepts 1 to 500 under the same combined limit. With numberCount 1, 500 gives
                // 1000, and that doubled value is what ToTypeLBytes writes as two bytes.
                if (size <= 500 && size > 0 && (size * this.numberCount * 2) <= 16000)
                {
                    this.eachNumber = size;
                }
            }
        }

        /// <summary>
        /// 背景
        /// </summary>
        public LedStringBackground StringBackground
        {
            get;
            protected set;
        }

        /// <summary>
        /// 设置库字体
        /// </summary>
        /// <param name="stringLibrary"></param>
        public override void SetStringLibrary(LedStringLibrary stringLibrary)
        {
            // Takes stretch, font and encoding from the library and leaves color and the counters
            // unchanged.
            this.VerticalStretch = stringLibrary.VerticalStretch;
            this.Font = stringLibrary.Font;
            this.StringEncoding = stringLibrary.StringEncoding;
        }

        /// <summary>
        /// 预览绘图
        /// </summary>
        public override void PreviewDraw()
        {
            try
            {
                Font wfont = this.Font.GetFont();
                // The background element is sized to the content before drawing, so its bitmap
                // matches the bitmap it is copied into.
                Size size = GetSize();

                this.StringBackground.Width = size.Width;
                this.StringBackground.Height = size.Height;
                this.StringBackground.ForeColor = this.ForeColor;

                Bitmap bmpContent = new Bitmap(size.Width, size.Height);
                Graphics g = Graphics.FromImage(bmpContent);

                // The line mode passed here comes from the entry effect, so changing EntryMode
                // changes how the text is laid out.
                Bitmap bmpBack = this.StringBackground.Draw(this.ID, this.StringEncoding, GetLineMode(), wfont, this.VerticalStretch);
                g.DrawImage(bmpBack, new Point(0, 0));

                // The drawn background is kept separately from LastDrawn because SetBmpList uses
                // this bitmap, not the composed preview.
                this.bmpStringBackground = bmpBack;

                // The previous preview is disposed before it is replaced, so each call keeps only
                // one LastDrawn bitmap alive.
                if (this.LastDrawn != null)
                {
                    this.LastDrawn.Dispose();
                    this.LastDrawn = null;
                }

                this.LastDrawn = bmpContent;
                g.Dispose();
                g = null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 打开已编辑文件
        /// </summary>
        public override void LoadFromFile()
        {
            //其他类型不打开
        }

        /// <summary>
        /// 保存入编辑文件
        /// </summary>
        public override void SaveToFile()
        {
            //其他类型不保存
        }

        /// <summary>
        /// 准备图片数组
        /// </summary>
        public override void GenerateBmpList()
        {
        }

        /// <summary>
        /// 准备生成数据
        /// </summary>
        public override void SetBmpList()
        {
            // A fresh list is built on every call. It stays empty when PreviewDraw has not stored
            // a bitmap; otherwise it holds one group containing one bitmap.
            this.BmpList = new List<Bitmap[]>();
            if (this.bmpStringBackground != null)
            {
                BmpList.Add(new Bitmap[] { this.bmpStringBackground });
            }
        }

        /// <summary>
        /// 生成数据
        /// </summary>
        /// <returns></returns>
        protected override byte[] ToTypeBytes()
        {

            // This type produces no non-L data, so callers receive null.
            return null;
        }

        /// <summary>
        /// 生成L模式数据
        /// </summary>
        /// <returns></returns>
        protected override byte[] ToTypeLBytes()
        {
            // Layout, 12 bytes in all: type 12, ID low and high bytes, attribute, encoding, four
            // effect bytes, line count, then eachNumber*2 as low and high bytes.
            List<byte> lstbyte = new List<byte>();
            byte[] bytes = null;

            lstbyte.Add((byte)12); //内容类型

            // Only the low 16 bits are written, little-endian; for example, ID "4660" (0x1234)
            // becomes 0x34, 0x12.
            int contentId = int.Parse(this.ID); //节目ID
            lstbyte.Add((byte)(contentId & 0xff)); //节目ID
            lstbyte.Add((byte)((contentId >> 8) & 0xff));

            int attr = 0;

            IList<Color> lstColor = GetBaseColorList();
            // The attribute is 1 when the panel's color mode yields a non-empty base color list,
            // otherwise 0.
            if (lstColor != null && lstColor.Count > 0)
            {
                attr++;
            }
            lstbyte.Add((byte)attr); //节目属性
            int encoding = 0;
            // The encoding goes in the high nibble; an enum value of 2 would give 0x20.
            encoding += (int)this.StringEncoding << 4;
            lstbyte.Add((byte)encoding); //字符编码

            byte[] effects = this.EffectsSetting.ToBytes(false, true); //节目入出效果
            // A non-empty effects array must hold at least six bytes, because indexes 0, 2, 4 and
            // 5 are read.
            if (effects != null && effects.Length > 0)
            {
                //特技及速度
                int nEntType = effects[0];
                nEntType = (int)nEntType;
                lstbyte.Add((byte)nEntType);
                lstbyte.Add(effects[2]);
                //停留时间
                lstbyte.Add(effects[4]);
                lstbyte.Add(effects[5]);

                Array.Clear(effects, 0, effects.Length);
            }
            else
            {
                // Four zero bytes keep the header at a fixed length when there are no effects.
                for (int i = 0; i < 4; i++)
                {
                    lstbyte.Add((byte)0x00);
                }
            }
            effects = null;
            // This is written as a single byte; the setter's upper bound of 250 fits.
            lstbyte.Add((byte)this.numberCount); //行数
            // For example, eachNumber 50 doubles to 100 and is written as 0x64, 0x00.
            lstbyte.Add((byte)(this.eachNumber * 2 & 0xff));
            lstbyte.Add((byte)(this.eachNumber * 2 >> 8 & 0xff));

            bytes = new byte[lstbyte.Count];
            lstbyte.CopyTo(bytes, 0);
            lstbyte.Clear();
            lstbyte = null;

            return bytes;
        }

        /// <summary>
        /// 生成配置XML
        /// </summary>
        /// <returns>配置XML</returns>
        protected override string ToSettingXml()
        {
            // Color is stored as its ARGB integer and encoding as its integer value.
            // ParseSettingXml reads these same element names back.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<Setting>");
            sb.AppendLine("<VerticalStretch>" + this.VerticalStretch + "</VerticalStretch>");
            sb.AppendLine("<StringEncoding>" + (int)this.StringEncoding + "</StringEncoding>");
            sb.AppendLine("<ForeColor>" + this.ForeColor.ToArgb() + "</ForeColor>");
            sb.AppendLine("<NumberCount>" + this.numberCount + "</NumberCount>");
            sb.AppendLine("<EachNumber>" + this.eachNumber + "</EachNumber>");
            sb.Append(this.Font.ToXml());
            sb.AppendLine("</Setting>");

            return sb.ToString();
        }

        /// <summary>
        /// 解析配置XML
        /// </summary>
        /// <param name="node">配置节点</param>
        protected override void ParseSettingXml(XmlNode node)
        {
            // Walks the child nodes in order and ignores unknown names. int.Parse throws on text
            // that is not a number.
            XmlNode childNode = node.FirstChild;
            if (childNode != null)
            {
                string name;
                string value;

                do
                {
                    name = childNode.Name;
                    value = childNode.InnerText;

                    switch (name)
                    {
                        case "VerticalStretch":
                            this.VerticalStretch = int.Parse(value);
                            break;

                        case "StringEncoding":
                            this.StringEncoding = (LedStringEncoding)int.Parse(value);
                            break;

                        case "ForeColor":
                            this.ForeColor = Color.FromArgb(int.Parse(value));
                            break;

                        case "NumberCount":
                            // These two counters are assigned to the fields directly, so the range
                            // checks in the NumberCount and EachNumber setters do not apply here.
                            this.numberCount = int.Parse(value);
                            break;

                        case "EachNumber":
                            this.eachNumber = int.Parse(value);
                            break;

                        case "Font":
                            // The whole Font node is handed to LedFont.ParseXml, and the result
                            // replaces the current font.
                            this.Font = LedFont.ParseXml(childNode);
                            break;
                    }

                    XmlNode cn = childNode.NextSibling;
                    childNode = cn;
                }
                while (childNode != null);
            }
        }
        /// <summary>
        /// 解析配置XML
        /// </summary>
        /// <param name="node">配置节点</param>
        protected override void ParseReadbackSettingXml(XmlNode node)
        {
        }
        /// <summary>
        /// 设置元素
        /// </summary>
        protected override void SetElements()
        {
            // Rebinds StringBackground to the element whose runtime type name is exactly
            // LedStringBackground. If several match, the last one wins.
            if (this.Elements != null)
            {
                foreach (LedElement element in this.Elements)
                {
                    string name = element.GetType().Name;

                    switch (name)
                    {
                        case "LedStringBackground":
                            this.StringBackground = (LedStringBackground)element;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 拷贝数据
        /// </summary>
        /// <param name="content"></param>
        public override void Copy(LedContent content)
        {
            base.Copy(content);

            // The cast uses as, so src is null when content is not a LedString.
            LedString src = content as LedString;

            this.VerticalStretch = src.VerticalStretch;
            this.StringEncoding = src.StringEncoding;
            // Font and background are copied into this object's existing instances through their
            // own Copy methods.
            this.Font.Copy(src.Font);
            this.ForeColor = src.ForeColor;
            this.numberCount = src.numberCount;
            this.eachNumber = src.eachNumber;

            this.StringBackground.Copy(src.StringBackground);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public override void Dispose()
        {
            // Releases the base first, then the font, the background and the cached bitmap.
            // Exceptions are swallowed, and the null checks let repeated calls skip members
            // already released.
            try
            {
                base.Dispose();

                if (this.Font != null)
                {
                    this.Font.Dispose();
                    this.Font = null;
                }

                if (this.thisLock != null)
                {
                    this.thisLock = null;
                }

                if (this.StringBackground != null)
                {
                    this.StringBackground.Dispose();
                    this.StringBackground = null;
                }

                if (this.bmpStringBackground != null)
                {
                    this.bmpStringBackground.Dispose();
                    this.bmpStringBackground = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取行模式
        /// </summary>
        /// <returns></returns>
        protected LedLineMode GetLineMode()
        {
            // EntryMode 1 or 2 maps to HorizontalContinuous, and 3 or 4 to VerticalContinuous. Any
            // other value, including the constructor's default of 0, gives Others.
            LedLineMode reVal = LedLineMode.Others;

            int nAni = this.EffectsSetting.EntryMode;
            if (nAni == 1 || nAni == 2)
            {
                reVal = LedLineMode.HorizontalContinuous;
            }
            else if (nAni == 3 || nAni == 4)
            {
                reVal = LedLineMode.VerticalContinuous;
            }

            return reVal;
        }

        /// <summary>
        /// 获取点阵颜色列表
        /// </summary>
        /// <returns></returns>
        protected IList<Color> GetBaseColorList()
        {
            // Color mode R is used whenever the subarea, item or panel link is missing.
            LedColorMode colorMode = LedColorMode.R;
            if (this.ParentSubarea != null && this.ParentSubarea.ParentItem != null
                && this.ParentSubarea.ParentItem.ParentPanel != null)
            {
                colorMode = this.ParentSubarea.ParentItem.ParentPanel.ColorMode;
            }

            return LedColorConst.GetBaseColorList(colorMode);
        }
    }
}
