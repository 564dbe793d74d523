/*
 * Shows a numeric value as a line of text on an LED display. The value is framed by a prefix and a
 * suffix text, and an optional tooltip line can appear beside it or above it. Layout runs in
 * Coordinates, which places the background tooltip, prefix, value and suffix, and PreviewDraw and
 * GetActualWidth both depend on it. GenerateBmpList renders each part into cached bitmaps,
 * SetBmpList packs them in Elements order, and SaveToFile and LoadFromFile move the caches to and
 * from per-ID ".zhc" files. The Modbus address, register and value settings go out both as a
 * setting XML fragment and as a fixed 10-byte block.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using LedModel.Const;
using LedModel.Enum;
using LedModel.Effect;
using LedModel.Foundation;
using LedModel.Element.Modbus;

namespace LedModel.Content
{
    /// <summary>
    /// Modbus
    /// </summary>
    public class LedModbus : LedContent
    {
        #region Construction Method

        public LedModbus()
        {
            // Starts from single-line red text with default prefix and suffix texts. The
            // background element is kept in ModbusBackground but is not added to Elements.
            Type = LedContentType.Modbus;

            LineStyle = LedModbusLineStyle.Singleline;
            Font = new LedFont();
            ForeColor = LedColorConst.Red;

            bmpModbusBackground = null;
            bmpModbusPrefix = null;
            bmpModbusValueList = null;
            bmpModbusSuffix = null;

            thisLock = new Object();

            // When these properties are set, the prefix and suffix texts are still null, so their
            // setters leave Elements untouched. The explicit Add calls below then build Elements
            // in the order prefix, value, suffix, and SetBmpList follows that order.
            ModbusBackground = new LedModbusBackground();
            ModbusPrefix = new LedModbusPrefix();
            ModbusValue = new LedModbusValue();
            ModbusSuffix = new LedModbusSuffix();

            ModbusPrefix.Prefix = "重量:";
            ModbusSuffix.Suffix = "kg";

            // Prefix and suffix now hold text, so they are added here by hand because the setters
            // skipped them.
            Elements.Add(ModbusPrefix);
            Elements.Add(ModbusValue);
            Elements.Add(ModbusSuffix);
        }

        #endregion

        #region Class Properties

        public LedModbusLineStyle LineStyle { get; set; }

        public LedFont Font { get; set; }
        public Color ForeColor { get; set; }

        public LedModbusBackground ModbusBackground { get; protected set; }

        private LedModbusSuffix modbusSuffix;
        /// <summary>
        /// Keeps Elements in step with the suffix text: an empty or null Suffix removes the
        /// element, and a non-empty one adds it if absent. The setter reads value.Suffix, so a null
        /// value throws. A re-added element goes to the end of Elements, which moves its bitmap to
        /// the end of BmpList.
        /// </summary>
        public LedModbusSuffix ModbusSuffix
        {
            get
            {
                return modbusSuffix;
            }
            set
            {
                modbusSuffix = value;
                if (modbusSuffix.Suffix == "" || modbusSuffix.Suffix == string.Empty || modbusSuffix.Suffix == null)
                {
                    if (Elements.IndexOf(modbusSuffix) >= 0)
                    {
                        Elements.Remove(modbusSuffix);
                    }
                }
                else
                {
                    if (Elements.IndexOf(modbusSuffix) < 0)
                    {
                        Elements.Add(modbusSuffix);
                    }
                }
            }
        }

        private LedModbusPrefix modbusPrefix;
        /// <summary>
        /// Same membership rule as ModbusSuffix. Re-adding the prefix after it was removed appends
        /// it after value and suffix, so the element order in Elements changes.
        /// </summary>
        public LedModbusPrefix ModbusPrefix
        {
            get
            {
                return modbusPrefix;
            }
            set
            {
                modbusPrefix = value;
                if (modbusPrefix.Prefix == "" || modbusPrefix.Prefix == string.Empty || modbusPrefix.Prefix == null)
                {
                    if (Elements.IndexOf(modbusPrefix) >= 0)
                    {
                        Elements.Remove(modbusPrefix);
                    }
                }
                else
                {
                    if (Elements.IndexOf(modbusPrefix) < 0)
                    {
                        Elements.Add(modbusPrefix);
                    }
                }
            }
        }

        public LedModbusValue ModbusValue { get; set; }

        #endregion

        #region Public Method

        /// <summary>
        /// 获取内容实际宽度
        /// </summary>
        /// <returns>实际宽度</returns>
        public override int GetActualWidth()
        {
            Font.GetFont();

            // The background canvas always covers the whole content area, because its Draw method
            // uses Width and Height as the bitmap size.
            Size size = GetSize();

            ModbusBackground.Width = size.Width;
            ModbusBackground.Height = size.Height;

            int width = 0;
            // Coordinates also positions every element as a side effect. Example: a computed row
            // width of 100 with the edge enabled and Edge.Height 2 returns 104.
            Coordinates(ref width);

            if (Edge.Enabled)
            {
                width += Edge.Height * 2;
            }

            return width;
        }

        public override void PreviewDraw()
        {
            try
            {
                Font font = Font.GetFont();
                Size size = GetSize();
                int width = 0;
                // In multiline mode with the tooltip shown, the tooltip takes the top half and the
                // value row the bottom half, so text is rendered at half the height (a height of
                // 32 gives 16).
                int height = size.Height;
                if (LineStyle == LedModbusLineStyle.Multiline && ModbusBackground.ToolTipEnabled)
                {
                    height = height / 2;
                }

                ModbusBackground.Width = size.Width;
                ModbusBackground.Height = size.Height;

                // Colours and coordinates must be set before the Draw calls below, because each
                // element draws at its own X and Y.
                SetElementsForeColor();
                Coordinates(ref width);

                Bitmap bmp = new Bitmap(size.Width, size.Height);
                Graphics g = Graphics.FromImage(bmp);

                // The background with its tooltip is drawn first onto the full canvas, and the
                // prefix, value and suffix are painted over it.
                Bitmap bmpBackground = ModbusBackground.Draw(height, font);
                g.DrawImage(bmpBackground, new Point(0, 0));
                ModbusPrefix.Draw(bmp, height, font);
                ModbusValue.Draw(bmp, height, font);
                ModbusSuffix.Draw(bmp, height, font);

                // Kept so Dispose can release it.
                bmpModbusBackground = bmpBackground;

                // The previous preview bitmap is released before it is replaced, so only the
                // newest one stays alive.
                if (LastDrawn != null)
                {
                    LastDrawn.Dispose();
                    LastDrawn = null;
                }
                LastDrawn = bmp;

                g.Dispose();
                g = null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override void LoadFromFile()
        {
            try
            {
                string dir = GetSaveDirectory();
                if (string.IsNullOrEmpty(dir))
                {
                    return;
                }

                // The binder restricts which types the formatter will build from these cache
                // files. The file names are the save directory plus the content ID plus a fixed
                // part name, matching SaveToFile.
                BinaryFormatter binaryFormat = new BinaryFormatter();
                binaryFormat.Binder = new BitmapOnlyBinder();
                StreamReader sr = null;

                string prefixFile = dir + ID + "ModbusPrefix.zhc";
                // A missing file is skipped and leaves the current cached bitmap unchanged.
                if (File.Exists(prefixFile))
                {
                    sr = new StreamReader(prefixFile);
                    bmpModbusPrefix = (Bitmap)binaryFormat.Deserialize(sr.BaseStream);
                    sr.Close();
                    sr = null;
                }
                string suffixFile = dir + ID + "ModbusSuffix.zhc";
                if (File.Exists(suffixFile))
                {
                    sr = new StreamReader(suffixFile);
                    bmpModbusSuffix = (Bitmap)binaryFormat.Deserialize(sr.BaseStream);
                    sr.Close();
                    sr = null;
                }
                string valueFile = dir + ID + "ModbusValue.zhc";
                if (File.Exists(valueFile))
                {
                    sr = new StreamReader(valueFile);
                    // The value file holds the whole bitmap array that ModbusValue.GetBmpList
                    // produced.
                    bmpModbusValueList = (Bitmap[])binaryFormat.Deserialize(sr.BaseStream);
                    sr.Close();
                    sr = null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override void SaveToFile()
        {
            // When the global flag is off, nothing is written and the in-memory bitmaps are kept.
            if (!LedGlobal.IsBmpSaveToFile)
            {
                return;
            }

            try
            {
                string dir = GetSaveDirectory();
                if (string.IsNullOrEmpty(dir))
                {
                    return;
                }

                // Serialises saves on this instance, because the write-then-dispose sequence below
                // would fail if another thread were also writing or disposing the same bitmaps.
                lock (thisLock)
                {
                    BinaryFormatter binaryFormat = new BinaryFormatter();
                    StreamWriter sw;

                    //ModbusPrefix
                    if (bmpModbusPrefix != null)
                    {
                        string prefixFile = dir + ID + "ModbusPrefix.zhc";
                        sw = new StreamWriter(prefixFile);
                        binaryFormat.Serialize(sw.BaseStream, bmpModbusPrefix);
                        sw.Close();
                        sw = null;
                    }
                    //ModbusSuffix
                    if (bmpModbusSuffix != null)
                    {
                        string suffixFile = dir + ID + "ModbusSuffix.zhc";
                        sw = new StreamWriter(suffixFile);
                        binaryFormat.Serialize(sw.BaseStream, bmpModbusSuffix);
                        sw.Close();
                        sw = null;
                    }
                    //ModbusValue
                    if (bmpModbusValueList != null)
                    {
                        string valueFile = dir + ID + "ModbusValue.zhc";
                        sw = new StreamWriter(valueFile);
                        binaryFormat.Serialize(sw.BaseStream, bmpModbusValueList);
                        sw.Close();
                        sw = null;
                    }

                    // After saving, the in-memory caches and BmpList are released, so LoadFromFile
                    // must run before SetBmpList can pack any bitmaps again.
                    DisposeBitmap();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override void GenerateBmpList()
        {
            try
            {
                // Old caches are released before new ones are rendered.
                DisposeBitmap();

                Font font = Font.GetFont();
                Size size = GetSize();
                int height = size.Height;
                // Uses the same half-height rule as PreviewDraw and Coordinates, so the cached
                // bitmaps match the previewed layout.
                if (LineStyle == LedModbusLineStyle.Multiline && ModbusBackground.ToolTipEnabled)
                {
                    height = height / 2;
                }

                // GetBmp returns null for an empty prefix or suffix, so those fields stay null and
                // SetBmpList skips them.
                bmpModbusPrefix = ModbusPrefix.GetBmp(height, font);
                bmpModbusValueList = ModbusValue.GetBmpList(height, font);
                bmpModbusSuffix = ModbusSuffix.GetBmp(height, font);

                // Element membership is re-synced here because Prefix or Suffix text may have
                // changed after the property setters last ran.
                if (modbusSuffix.Suffix == "" || modbusSuffix.Suffix == string.Empty || modbusSuffix.Suffix == null)
                {
                    if (Elements.IndexOf(modbusSuffix) >= 0)
                    {
                        Elements.Remove(modbusSuffix);
                    }
                }
                else
                {
                    if (Elements.IndexOf(modbusSuffix) < 0)
                    {
                        Elements.Add(modbusSuffix);
                    }
                }

                if (modbusPrefix.Prefix == "" || modbusPrefix.Prefix == string.Empty || modbusPrefix.Prefix == null)
                {
                    if (Elements.IndexOf(modbusPrefix) >= 0)
                    {
                        Elements.Remove(modbusPrefix);
                    }
                }
                else
                {
                    if (Elements.IndexOf(modbusPrefix) < 0)
                    {
                        Elements.Add(modbusPrefix);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override void SetBmpList()
        {
            // Builds one entry per element that has a bitmap, in Elements order: a one-item array
            // for the prefix or suffix, and the full frame array for the value. Elements without a
            // bitmap add nothing, so a BmpList index can differ from the matching Elements index.
            BmpList = new List<Bitmap[]>();

            for (int i = 0; i < Elements.Count; i++)
            {
                if (Elements[i].DataType == LedElementDataType.Modbus_Prefix)
                {
                    if (bmpModbusPrefix != null)
                    {
                        Bitmap[] bmp = { bmpModbusPrefix };
                        BmpList.Add(bmp);
                    }
                }
                if (Elements[i].DataType == LedElementDataType.Modbus_Suffix)
                {
                    if (bmpModbusSuffix != null)
                    {
                        Bitmap[] bmp = { bmpModbusSuffix };
                        BmpList.Add(bmp);
                    }
                }
                if (Elements[i].DataType == LedElementDataType.Modbus_Value)
                {
                    if (bmpModbusValueList != null && bmpModbusValueList.Length > 0)
                    {
                        BmpList.Add(bmpModbusValueList);
                    }
                }
            }
        }

        //字节数据
        protected override byte[] ToTypeBytes()
        {
            return new byte[] { 1 };
        }

        //.l字节数据
        protected override byte[] ToTypeLBytes()
        {
            // Builds the 10-byte layout described in the comments below. Every path adds exactly
            // 1+1+1+1+2+4 bytes.
            List<byte> listBytes = new List<byte>();
            byte[] outBytes = null;
            byte temp = 0;

            //布局一共10个字节,17-26个字节
            //第17个字节固定为10
            listBytes.Add(10);

            //第18个字节,bit0:0为普通,1为主机;bit1-bit3值字节数
            temp = 0;
            // Example: with devMaster true and valueBytes 4, the byte is 1 | (4 << 1) = 0x09. Only
            // the low three bits of valueBytes are kept, so a valueBytes of 9 is stored as 1.
            temp = (byte)(temp | (devMaster ? 1 : 0));
            temp |= (byte)((ModbusValue.valueBytes & 0X07) << 1);
            listBytes.Add(temp);

            //第19个字节,值类型
            listBytes.Add((byte)ModbusValue.valueType);

            //第20个字节,地址
            listBytes.Add((byte)modbusAddr);

            //第21-22个字节,寄存器地址低字节在前,高字节在后
            listBytes.Add((byte)(regAddr & 0X00FF));
            // Example: a regAddr of 0x1234 is written as 0x34 then 0x12. Bits above 16 are
            // dropped.
            listBytes.Add((byte)((regAddr >> 8) & 0X00FF));

            //第23-26个字节,特效设置
            byte[] tempBytes = EffectsSetting.ToBytes(false, true);
            // Only bytes 0, 2, 4 and 5 of the effects data are used, so a non-empty result must be
            // at least 6 bytes long.
            if (tempBytes != null && tempBytes.Length > 0)
            {
                listBytes.Add(tempBytes[0]);

                listBytes.Add(tempBytes[2]);
                listBytes.Add(tempBytes[4]);
                listBytes.Add(tempBytes[5]);

                Array.Clear(tempBytes, 0, tempBytes.Length);
            }
            else
            {
                listBytes.Add(0);
                listBytes.Add(0);
                listBytes.Add(0);
                listBytes.Add(0);
            }
            tempBytes = null;

            outBytes = new byte[listBytes.Count];
            listBytes.CopyTo(outBytes, 0);
            listBytes.Clear();
            listBytes = null;

            return outBytes;
        }

        /// <summary>
        /// 内容数据转为字节数据
        /// </summary>
        /// <returns>内容数据</returns>
        public override byte[] ToContentBytes()
        {
            // Returns the tooltip as UTF-16 little-endian bytes ("AB" gives 4 bytes). It returns
            // null when the tooltip is disabled or empty.
            byte[] bytes = null;
            if (ModbusBackground.ToolTipEnabled && !string.IsNullOrEmpty(ModbusBackground.ToolTip))
            {
                bytes = Encoding.Unicode.GetBytes(ModbusBackground.ToolTip);
            }

            return bytes;
        }

        protected override string ToSettingXml()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<Setting>");
            // Line style and colour are stored as integers. devMaster and signed are written by
            // bool.ToString as "True" or "False", which ParseSettingXml reads back with
            // bool.Parse.
            sb.AppendLine("<LineStyle>" + (int)LineStyle + "</LineStyle>");
            sb.AppendLine("<ForeColor>" + ForeColor.ToArgb() + "</ForeColor>");
            sb.AppendLine("<modbusAddr>" + modbusAddr + "</modbusAddr>");
            sb.AppendLine("<regAddr>" + regAddr + "</regAddr>");
            sb.AppendLine("<valueType>" + ModbusValue.valueType + "</valueType>");
            sb.AppendLine("<valueBytes>" + ModbusValue.valueBytes + "</valueBytes>");
            sb.AppendLine("<devMaster>" + devMaster + "</devMaster>");
            sb.AppendLine("<signed>" + ModbusValue.signed + "</signed>");
            sb.Append(Font.ToXml());
            sb.AppendLine("</Setting>");

            return sb.ToString();
        }

        protected override void ParseSettingXml(XmlNode node)
        {
            // Walks every child of the Setting node and ignores unknown names. A malformed number
            // or boolean throws a FormatException. ModbusValue must already exist because the
            // value settings are written into it.
            XmlNode cn = node.FirstChild;

            if (cn != null)
            {
                do
                {
                    string cnName = cn.Name;
                    string innerText = cn.InnerText;
                    switch (cnName)
                    {
                        case "LineStyle":
                            // The integer is cast to the enum without a range check.
                            LineStyle = (LedModbusLineStyle)int.Parse(innerText);
                            break;
                        case "ForeColor":
                            ForeColor = Color.FromArgb(int.Parse(innerText));
                            break;
                        case "Font":
                            Font = LedFont.ParseXml(cn);
                            break;
                        case "modbusAddr":
                            modbusAddr = int.Parse(innerText);
                            break;
                        case "regAddr":
                            regAddr = int.Parse(innerText);
                            break;
                        case "valueType":
                            ModbusValue.valueType = int.Parse(innerText);
                            break;
                        case "valueBytes":
                            ModbusValue.valueBytes = int.Parse(innerText);
                            break;
                        case "devMaster":
                            devMaster = bool.Parse(innerText);
                            break;
                        case "signed":
                            ModbusValue.signed = bool.Parse(innerText);
                            break;
                        default:
                            break;
                    }
                    cn = cn.NextSibling;
                }
                while (cn != null);
            }
        }

        protected override void ParseReadbackSettingXml(XmlNode node)
        {

        }

        protected override void SetElements()
        {
            // Re-binds the typed properties to elements found in Elements by their exact runtime
            // type name. The prefix and suffix go through their setters, which apply the
            // text-based membership rule.
            if (Elements != null)
            {
                foreach (LedElement element in Elements)
                {
                    string name = element.GetType().Name;
                    switch (name)
                    {
                        case "LedModbusBackground":
                            ModbusBackground = (LedModbusBackground)element;
                            break;
                        case "LedModbusPrefix":
                            ModbusPrefix = (LedModbusPrefix)element;
                            break;
                        case "LedModbusSuffix":
                            ModbusSuffix = (LedModbusSuffix)element;
                            break;
                        case "LedModbusValue":
                            ModbusValue = (LedModbusValue)element;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public override void Copy(LedContent content)
        {
            base.Copy(content);

            // content must be a LedModbus, because the cast result is used without a null check.
            // Elements are copied into the existing objects rather than shared, and Elements
            // membership is not re-synced here.
            LedModbus modbus = content as LedModbus;
            LineStyle = modbus.LineStyle;
            Font.Copy(modbus.Font);
            ForeColor = modbus.ForeColor;
            ModbusBackground.Copy(modbus.ModbusBackground);
            ModbusPrefix.Copy(modbus.ModbusPrefix);
            ModbusSuffix.Copy(modbus.ModbusSuffix);
            ModbusValue.valueType = modbus.ModbusValue.valueType;
            ModbusValue.valueBytes = modbus.ModbusValue.valueBytes;
            ModbusValue.signed = modbus.ModbusValue.signed;
            modbusAddr = modbus.modbusAddr;
            regAddr = modbus.regAddr;
            devMaster = modbus.devMaster;
        }

        #endregion

        #region Protected Method

        /// <summary>
        /// 释放位图数据
        /// </summary>
        protected override void DisposeBitmap()
        {
            // Frees the prefix, value and suffix caches, and then every bitmap still held in
            // BmpList. The preview background bitmap is left alone and is freed only in Dispose.
            if (bmpModbusPrefix != null)
            {
                bmpModbusPrefix.Dispose();
                bmpModbusPrefix = null;
            }
            if (bmpModbusValueList != null)
            {
                for (int i = 0; i < bmpModbusValueList.Length; i++)
                {
                    bmpModbusValueList[i].Dispose();
                    bmpModbusValueList[i] = null;
                }
                bmpModbusValueList = null;
            }
            if (bmpModbusSuffix != null)
            {
                bmpModbusSuffix.Dispose();
                bmpModbusSuffix = null;
            }

            if (BmpList != null)
            {
                for (int i = 0; i < BmpList.Count; i++)
                {
                    for (int j = 0; j < BmpList[i].Length; j++)
                    {
                        if (BmpList[i][j] != null)
                        {
                            BmpList[i][j].Dispose();
                            BmpList[i][j] = null;
                        }
                    }
                    // Array slots and list entries are cleared so no disposed bitmap can be
                    // reached through BmpList.
                    BmpList[i] = null;
                }
                BmpList.Clear();
                BmpList = null;
            }
        }

        #endregion

        #region IDisposable Members

        public override void Dispose()
        {
            try
            {
                // The file path prefix is built from ID before base.Dispose runs, so the deletions
                // below use the ID as it was.
                string dir = GetSaveDirectory();
                if (!string.IsNullOrEmpty(dir)) dir += ID;

                base.Dispose();

                if (Font != null)
                {
                    Font.Dispose();
                    Font = null;
                }
                if (thisLock != null)
                {
                    thisLock = null;
                }

                if (ModbusBackground != null)
                {
                    ModbusBackground.Dispose();
                    ModbusBackground = null;
                }
                if (ModbusPrefix != null)
                {
                    ModbusPrefix.Dispose();
                    // Assigning the backing field skips the property setter, which would read
                    // Prefix from the null value and throw.
                    modbusPrefix = null;
                }
                if (ModbusValue != null)
                {
                    ModbusValue.Dispose();
                    ModbusValue = null;
                }
                if (ModbusSuffix != null)
                {
                    ModbusSuffix.Dispose();
                    modbusSuffix = null;
                }

                if (bmpModbusBackground != null)
                {
                    bmpModbusBackground.Dispose();
                    bmpModbusBackground = null;
                }

                // Without a save directory, no cache files are deleted. File.Delete does not throw
                // when a file is missing, and any other failure is swallowed by the empty catch.
                if (string.IsNullOrEmpty(dir))
                {
                    return;
                }
                File.Delete(dir + "ModbusPrefix.zhc");
                File.Delete(dir + "ModbusSuffix.zhc");
                File.Delete(dir + "ModbusValue.zhc");
            }
            catch
            {
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Returns the drawn content width in width and sets the tooltip point and each element's X
        /// and Y. Calling GetDrawSize also updates the prefix and suffix Width and Height.
        /// </summary>
        private void Coordinates(ref int width)
        {
            width = 0;

            int backgroundX = 0;
            int backgroundY = 0;

            Font font = Font.GetFont();
            Size size = GetSize();
            int height = size.Height;
            if (LineStyle == LedModbusLineStyle.Multiline && ModbusBackground.ToolTipEnabled)
            {
                height = height / 2;
            }

            Size drawSizeModbusBackground = ModbusBackground.GetDrawSize(height, font);
            Size drawSizeModbusPrefix = ModbusPrefix.GetDrawSize(height, font);
            Size drawSizeModbusValue = ModbusValue.GetDrawSize(height, font);
            Size drawSizeModbusSuffix = ModbusSuffix.GetDrawSize(height, font);

            // Single-line example: a 128-wide area with tooltip 30, prefix 20, value 40 and suffix
            // 10 gives width 100 and a left edge of 14, so the prefix X is 44, the value X is 64
            // and the suffix X is 104. Each part is centred vertically.
            if (ModbusBackground.ToolTipEnabled)
            {
                if (LineStyle == LedModbusLineStyle.Singleline)
                {
                    width = drawSizeModbusBackground.Width + drawSizeModbusPrefix.Width + drawSizeModbusValue.Width + drawSizeModbusSuffix.Width;

                    backgroundX = (size.Width - width) / 2;
                    backgroundY = (size.Height - drawSizeModbusBackground.Height) / 2;

                    ModbusPrefix.X = (size.Width - width) / 2 + drawSizeModbusBackground.Width;
                    ModbusPrefix.Y = (size.Height - drawSizeModbusPrefix.Height) / 2;
                    ModbusValue.X = (size.Width - width) / 2 + drawSizeModbusBackground.Width + drawSizeModbusPrefix.Width;
                    ModbusValue.Y = (size.Height - drawSizeModbusValue.Height) / 2;
                    ModbusSuffix.X = (size.Width - width) / 2 + drawSizeModbusBackground.Width + drawSizeModbusPrefix.Width + drawSizeModbusValue.Width;
                    ModbusSuffix.Y = (size.Height - drawSizeModbusSuffix.Height) / 2;
                }
                else
                {
                    // Multiline mode centres the tooltip in the top half and places the value row
                    // in the bottom half.
                    backgroundX = (size.Width - drawSizeModbusBackground.Width) / 2;
                    backgroundY = (size.Height / 2 - drawSizeModbusBackground.Height) / 2;

                    width = drawSizeModbusPrefix.Width + drawSizeModbusValue.Width + drawSizeModbusSuffix.Width;

                    ModbusPrefix.X = (size.Width - width) / 2;
                    // Example: with a height of 32 and a prefix 12 high, Y = (16 - 12) / 2 + 16 =
                    // 18. With a prefix 20 high, the result is 14 and is raised to 16, so the row
                    // never enters the top half.
                    ModbusPrefix.Y = (size.Height / 2 - drawSizeModbusPrefix.Height) / 2 + size.Height / 2;
                    if (ModbusPrefix.Y < size.Height / 2)
                    {
                        ModbusPrefix.Y = size.Height / 2;
                    }

                    ModbusValue.X = (size.Width - width) / 2 + drawSizeModbusPrefix.Width;
                    ModbusValue.Y = (size.Height / 2 - drawSizeModbusValue.Height) / 2 + size.Height / 2;
                    if (ModbusValue.Y < size.Height / 2)
                    {
                        ModbusValue.Y = size.Height / 2;
                    }

                    ModbusSuffix.X = (size.Width - width) / 2 + drawSizeModbusPrefix.Width + drawSizeModbusValue.Width;
                    ModbusSuffix.Y = (size.Height / 2 - drawSizeModbusSuffix.Height) / 2 + size.Height / 2;
                    if (ModbusSuffix.Y < size.Height / 2)
                    {
                        ModbusSuffix.Y = size.Height / 2;
                    }

                    // The reported width is the wider of the tooltip and the value row.
                    if (drawSizeModbusBackground.Width > width)
                    {
                        width = drawSizeModbusBackground.Width;
                    }
                }
            }
            else
            {
                // Without the tooltip, the row is centred. A prefix or suffix with zero width is
                // parked at (0, 0).
                width = drawSizeModbusPrefix.Width + drawSizeModbusValue.Width + drawSizeModbusSuffix.Width;

                if (drawSizeModbusPrefix.Width > 0)
                {
                    ModbusPrefix.X = (size.Width - width) / 2;
                    ModbusPrefix.Y = (size.Height - drawSizeModbusPrefix.Height) / 2;
                }
                else
                {
                    ModbusPrefix.X = 0;
                    ModbusPrefix.Y = 0;
                }

                ModbusValue.X = (size.Width - width) / 2 + drawSizeModbusPrefix.Width;
                ModbusValue.Y = (size.Height - drawSizeModbusValue.Height) / 2;

                if (drawSizeModbusSuffix.Width > 0)
                {
                    ModbusSuffix.X = (size.Width - width) / 2 + drawSizeModbusPrefix.Width + drawSizeModbusValue.Width;
                    ModbusSuffix.Y = (size.Height - drawSizeModbusSuffix.Height) / 2;
                }
                else
                {
                    ModbusSuffix.X = 0;
                    ModbusSuffix.Y = 0;
                }
            }

            // Negative Y values are clamped to 0 when content is taller than the area. X is not
            // clamped, so a row wider than the area starts at a negative X.
            if (backgroundY < 0)
            {
                backgroundY = 0;
            }
            ModbusBackground.ToolTipPoint = new Point(backgroundX, backgroundY);

            if (ModbusPrefix.Y < 0)
                ModbusPrefix.Y = 0;
            if (ModbusValue.Y < 0)
                ModbusValue.Y = 0;
            if (ModbusSuffix.Y < 0)
                ModbusSuffix.Y = 0;
        }

        private void SetElementsForeColor()
        {
            // The content's single colour is pushed to every part before drawing.
            ModbusBackground.ForeColor = ForeColor;
            ModbusPrefix.ForeColor = ForeColor;
            ModbusSuffix.ForeColor = ForeColor;
            ModbusValue.ForeColor = ForeColor;
        }

        #endregion

        /// <summary>
        /// 仅允许反序列化位图类型
        /// </summary>
        private sealed class BitmapOnlyBinder : SerializationBinder
        {
            /// <summary>
            /// Allows only types whose name starts with "System.Drawing.Bitmap" from an assembly
            /// whose name starts with "System.Drawing". Returning null lets the formatter resolve
            /// the type normally. "System.Drawing.Bitmap[]" matches the prefix, so the value-list
            /// file also loads, and any other type throws a SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName != null && typeName.StartsWith("System.Drawing.Bitmap", StringComparison.Ordinal)
                    && assemblyName != null && assemblyName.StartsWith("System.Drawing", StringComparison.Ordinal))
                {
                    return null;
                }
                throw new SerializationException("Unexpected type in bitmap cache file.");
            }
        }

        /// <summary>
        /// Rendered caches. The background bitmap is set only by PreviewDraw, and the other three
        /// are set by GenerateBmpList or LoadFromFile.
        /// </summary>
        private Bitmap bmpModbusBackground;
        private Bitmap bmpModbusPrefix;
        private Bitmap[] bmpModbusValueList;
        private Bitmap bmpModbusSuffix;

        /// <summary>
        /// Guards the save sequence in SaveToFile.
        /// </summary>
        private Object thisLock;

        /// <summary>
        /// Written to the setting XML and packed into ToTypeLBytes, where only the low 8 bits of
        /// modbusAddr and the low 16 bits of regAddr are sent.
        /// </summary>
        public int modbusAddr;
        public int regAddr;
        public bool devMaster;

    }
}
