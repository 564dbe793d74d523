/*
 * Describes the effect settings for a display item: the entry and exit modes and speeds, the stay
 * time and a loop count. It turns them into a compact byte block for the device and into two XML
 * forms. ToXml and ParseXml round-trip every property. ToReadbackXml and ParseReadbackXml use a
 * shorter element set in which the speeds are named durations. Both parsers start from a
 * default-constructed object and overwrite only the fields they find, so absent elements keep the
 * constructor defaults.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using LedModel.Const;

namespace LedModel.Foundation
{
    /// <summary>
    /// 特技参数
    /// </summary>
    public class LedEffectsSetting
    {
        public LedEffectsSetting()
        {
            // Every new instance, including those the parsers create, gets its own ID from
            // LedCommon; Copy never transfers it.
            ID = LedCommon.GetDateTimeNow();
            EntryMode = 1;
            EntrySpeed = 5;
            ExitMode = 1;
            ExitSpeed = 5;
            Stay = 2000;
            // StayIndex is stored and written to full XML only; ToBytes and the readback form
            // never use it.
            StayIndex = 13;
            LoopCount = 1;
        }

        public string ID
        {
            get;
            set;
        }

        public byte EntryMode
        {
            get;
            set;
        }

        public byte EntrySpeed
        {
            get;
            set;
        }


        public byte ExitMode
        {
            get;
            set;
        }

        public byte ExitSpeed
        {
            get;
            set;
        }

        public int Stay
        {
            get;
            set;
        }

        public int StayIndex
        {
            get;
            set;
        }

        public int LoopCount
        {
            get;
            set;
        }

        #region 公开方法

        /// <summary>
        /// 复制一个特技参数
        /// </summary>
        /// <param name="effectsSetting"></param>
        public void Copy(LedEffectsSetting effectsSetting)
        {
            // Copies every setting except ID, so the target keeps its own identity.
            EntryMode = effectsSetting.EntryMode;
            EntrySpeed = effectsSetting.EntrySpeed;

            ExitMode = effectsSetting.ExitMode;
            ExitSpeed = effectsSetting.ExitSpeed;

            Stay = effectsSetting.Stay;
            StayIndex = effectsSetting.StayIndex;

            LoopCount = effectsSetting.LoopCount;
        }

        /// <summary>
        /// Byte layout: entry mode, exit mode, entry speed, exit speed, then the stay time, then
        /// one loop-count byte. This gives 7 bytes for the L series and 9 bytes otherwise.
        /// </summary>
        public byte[] ToBytes(bool dataByColumn, bool isLSeries = false)
        {
            List<byte> lstC = new List<byte>();

            byte[] bytes = null;

            if (dataByColumn)
            {
                // In column mode EntryMode is used as an index into the lookup table, so it must
                // be below that table's length or the indexer throws.
                lstC.Add(LedCommonConst.EntyModeListByColumn[EntryMode]);
            }
            else
            {
                lstC.Add(EntryMode);
            }
            lstC.Add(ExitMode);
            lstC.Add(EntrySpeed);
            lstC.Add(ExitSpeed);

            if (isLSeries)
            {
                // Integer division truncates. For example, Stay 2000 gives 200, written low byte
                // first as 0xC8 0x00. Values of stay above 65535 lose their high bits.
                int stay = Stay / 10;//LS项目精度是0.01s
                lstC.Add((byte)(stay & 0xff));
                lstC.Add((byte)((stay >> 8) & 0xff));
            }
            else
            {
                // Full 32-bit little-endian stay time, e.g. 2000 (0x7D0) becomes D0 07 00 00.
                lstC.Add((byte)(Stay & 0xff));
                lstC.Add((byte)((Stay >> 8) & 0xff));
                lstC.Add((byte)((Stay >> 16) & 0xff));
                lstC.Add((byte)((Stay >> 24) & 0xff));
            }

            // Only the low 8 bits are kept, so a LoopCount of 256 is sent as 0.
            lstC.Add((byte)LoopCount);

            bytes = new byte[lstC.Count];
            lstC.CopyTo(bytes, 0);

            lstC.Clear(); lstC = null;

            return bytes;
        }

        public string ToXml()
        {
            StringBuilder sb = new StringBuilder();
            // The element names written here are exactly the cases ParseXml matches, which keeps
            // the round trip lossless.
            sb.AppendLine("<EffectsSetting>");
            sb.AppendLine("<ID>" + ID + "</ID>");
            sb.AppendLine("<EntryMode>" + EntryMode + "</EntryMode>");
            sb.AppendLine("<EntrySpeed>" + EntrySpeed + "</EntrySpeed>");
            sb.AppendLine("<ExitMode>" + ExitMode + "</ExitMode>");
            sb.AppendLine("<ExitSpeed>" + ExitSpeed + "</ExitSpeed>");
            sb.AppendLine("<Stay>" + Stay + "</Stay>");
            sb.AppendLine("<StayIndex>" + StayIndex + "</StayIndex>");

            sb.AppendLine("<LoopCount>" + LoopCount + "</LoopCount>");
            sb.AppendLine("</EffectsSetting>");

            return sb.ToString();

        }

        /// <summary>
        /// Omits ID, StayIndex and LoopCount, and writes EntrySpeed and ExitSpeed under duration
        /// names that only ParseReadbackXml recognises.
        /// </summary>
        public string ToReadbackXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<EffectsSetting>");
            sb.AppendLine("<EntryMode>" + EntryMode + "</EntryMode>");
            sb.AppendLine("<EntryDuration>" + EntrySpeed + "</EntryDuration>");
            sb.AppendLine("<ExitMode>" + ExitMode + "</ExitMode>");
            sb.AppendLine("<ExitDuration>" + ExitSpeed + "</ExitDuration>");
            sb.AppendLine("<Stay>" + Stay + "</Stay>");
            sb.AppendLine("</EffectsSetting>");

            return sb.ToString();

        }

        /// <summary>
        /// 从XML节点中获取一个特技对象
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static LedEffectsSetting ParseXml(XmlNode node)
        {
            LedEffectsSetting effectsSetting = new LedEffectsSetting();

            // A node with no children yields a plain default object rather than null.
            XmlNode innerNode = node.FirstChild;
            if (innerNode != null)
            {
                do
                {
                    string name = innerNode.Name;
                    string value = innerNode.InnerText;

                    // Unknown element names are skipped, and a repeated element overwrites the
                    // earlier value.
                    switch (name)
                    {
                        case "ID":
                            effectsSetting.ID = value;
                            break;
                        case "EntryMode":
                            // byte.Parse throws on non-numeric text or on values above 255, which
                            // aborts the whole parse.
                            effectsSetting.EntryMode = byte.Parse(value);
                            break;
                        case "EntrySpeed":
                            effectsSetting.EntrySpeed = byte.Parse(value);
                            break;
                        case "ExitMode":
                            effectsSetting.ExitMode = byte.Parse(value);
                            break;
                        case "ExitSpeed":
                            effectsSetting.ExitSpeed = byte.Parse(value);
                            break;
                        case "Stay":
                            effectsSetting.Stay = int.Parse(value);
                            break;
                        case "StayIndex":
                            effectsSetting.StayIndex = int.Parse(value);
                            break;
                        case "LoopCount":
                            effectsSetting.LoopCount = int.Parse(value);
                            break;
                    }

                    innerNode = innerNode.NextSibling;
                }
                while (innerNode != null);
            }

            return effectsSetting;
        }

        /// <summary>
        /// ID, StayIndex and LoopCount are never read here, so they keep the constructor defaults,
        /// including a newly generated ID.
        /// </summary>
        public static LedEffectsSetting ParseReadbackXml(XmlNode node)
        {
            LedEffectsSetting effectsSetting = new LedEffectsSetting();

            XmlNode innerNode = node.FirstChild;
            if (innerNode != null)
            {
                do
                {
                    string name = innerNode.Name;
                    string value = innerNode.InnerText;

                    switch (name)
                    {
                        case "EntryMode":
                            effectsSetting.EntryMode = byte.Parse(value);
                            break;
                        case "EntryDuration":
                            effectsSetting.EntrySpeed = byte.Parse(value);
                            break;
                        case "ExitMode":
                            effectsSetting.ExitMode = byte.Parse(value);
                            break;
                        case "ExitDuration":
                            effectsSetting.ExitSpeed = byte.Parse(value);
                            break;
                        case "Stay":
                            effectsSetting.Stay = int.Parse(value);
                            break;
                    }

                    innerNode = innerNode.NextSibling;
                }
                while (innerNode != null);
            }

            return effectsSetting;
        }

        #endregion
    }

}
