/*
 * Holds one LED column/scan routing configuration and converts it to and from device byte blocks
 * and XML. LoadScanFromFile fills most properties from a section selected by ScanTypeIndex and
 * RoutingIndex, taken from either SettingFileName or SettingXml. It returns three polarity bytes.
 * LoadAllFromFile runs it first and then loads the ABCD list for the resulting ABCDCoding. ToBytes
 * builds a fixed 93-byte block from the properties plus a caller-supplied three-byte polarity
 * array, and ToLBytes builds a variable-length block. Parse, ParseL, ParseXml and ToXml carry only
 * ScanTypeIndex, RoutingIndex and, for the byte parsers, ScanType.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace LedModel.Foundation
{
    /// <summary>
    /// LED 列设置
    /// 第12个参数
    /// </summary>
    [Serializable]
    public class LedRoutingSetting: System.IComparable
    {
        #region 属性

        /// <summary>
        /// Scan 类型
        /// 1 = Latched
        /// 2 = NonLatched
        /// 3 = SLatched (Shared Latched) 驱动IC共用Latch方案
        /// </summary>
        public byte ScanType
        {
            get;
            set;
        }

        /// <summary>
        /// 列驱动器扫描上的行数
        /// </summary>
        public byte DataRows
        {
            get;
            set;
        }

        /// <summary>
        /// 模块宽度,以某颜色点数为基准，如要求P10双绿模块宽度以一个点数为准，那么单绿模块宽度就得以每个双绿模块的绿点为一个模块宽
        /// </summary>
        public byte UnitWidth
        {
            get;
            set;
        }

        /// <summary>
        /// 模块扫描宽度
        /// </summary>
        public byte UnitScanWidth
        {
            get;
            set;
        }

        /// <summary>
        /// 是否有138编码
        /// </summary>
        public byte Has138Code
        {
            get;
            set;
        }

        /// <summary>
        /// ABCD自动消隐功能
        /// </summary>
        public byte ABCDOE
        {
            get;
            set;
        }

        /// <summary>
        /// ABCD消隐OE值
        /// </summary>
        public byte ABCDOEValue
        {
            get;
            set;
        }

        /// <summary>
        /// ABCD选择
        /// 255和0，0所选择ABCD组为默认的ABCD，如用在P5图文上，ABCD编码为25
        /// 1所选的ABCD组是自定义，ABCD的组与组之间空2扫
        /// 2所选的ABCD组是自定义，ABCD的组与组之间空3扫
        /// 3所选的ABCD组是自定义，ABCD的组与组之间空4扫
        /// </summary>
        public byte ABCDCoding
        {
            get;
            set;
        }

        /// <summary>
        /// CK极性寄存器
        /// 1=上沿
        /// 2=下沿
        /// 若CK 自动识别相位
        /// 3=CK 自动识别相位-上沿
        /// 4=CK 自动识别相位-下沿
        /// 0=CK 自动识别相位-上下沿
        /// </summary>
        public byte CKPolarity
        {
            get;
            set;
        }

        /// <summary>
        /// ABCD极性调节
        /// 0=正确
        /// 1=ABCD 错位相隔 1 点
        /// 2=ABCD 错位相隔 2 点
        /// 3=ABCD 错位相隔 3 点
        /// </summary>
        public byte ABCDPolarity
        {
            get;
            set;
        }

        /// <summary>
        /// 模块数据个数
        /// 最大64个
        /// </summary>
        public int UnitDataCount
        {
            get;
            set;
        }

        /// <summary>
        /// 预设类型
        /// </summary>
        public LedModel.Enum.LedRoutingType PresetType
        {
            get;
            set;
        }

        /// <summary>
        /// 选列芯片软件的索引
        /// </summary>
        public int RoutingIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 扫描类型索引
        /// </summary>
        public int ScanTypeIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 先数值后行序
        /// </summary>
        public byte RowOrder
        {
            get;
            set;
        }

        /// <summary>
        /// 插入类型绘述
        /// </summary>
        public string TypeDescription
        {
            get;
            set;
        }

        /// <summary>
        /// 数据方向
        /// 1= 左,
        /// 0= 右(正),
        /// 2= 上下单元反向
        /// 3= 上下单元顺序
        /// </summary>
        public byte DataDirection
        {
            get;
            set;
        }

        /// <summary>
        /// 模块数据列表
        /// </summary>
        public IList<int> UnitData
        {
            get;
            set;
        }

        /// <summary>
        /// R、G数据取反
        /// 0=关闭
        /// 1=打开
        /// </summary>
        public bool RGConnect
        {
            get;
            set;
        }

        /// <summary>
        /// ABCD数据列表(当128个FLASH空间下列)
        /// </summary>
        public IList<byte> ABCDData
        {
            get;
            set;
        }

        /// <summary>
        /// 设置文件(全路径)
        /// </summary>
        public string SettingFileName
        {
            get;
            set;
        }

        /// <summary>
        /// 设置文件的配置串
        /// </summary>
        public string SettingXml
        {
            get;
            set;
        }
        #endregion

        #region 构造

        /// <summary>
        /// 构造函数
        /// </summary>
        public LedRoutingSetting()
        {
            UnitWidth = 0;
            UnitScanWidth = 0;
            ABCDOE = 0;
            ABCDOEValue = 0;
            ABCDCoding = 0;
            CKPolarity = 1;
            // ScanType and ScanTypeIndex start at 4, the same value Parse and ParseL substitute
            // when the stored index byte is 0.
            ScanType = 4;

            RoutingIndex = 0;
            ScanTypeIndex = 4;
            TypeDescription = string.Empty;
            DataDirection = 0;
            // Copy casts UnitData and ABCDData to List<T>, so these properties must keep holding
            // List instances; another IList implementation would make Copy throw
            // InvalidCastException.
            UnitData = new System.Collections.Generic.List<int>();
            RGConnect = false;
            ABCDData = new System.Collections.Generic.List<byte>();
            SettingFileName = string.Empty;
            SettingXml = string.Empty;
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 读取列设置，针对Scan设置
        /// </summary>
        /// <returns></returns>
        public byte[] LoadScanFromFile()
        {
            byte[] bytes = null;
            try
            {
                // Builds the section selector from the two indices, for example ScanTypeIndex 4
                // and RoutingIndex 2 give "//Scan_4-2".
                string mark = string.Format("//Scan_{0:d}-{1:d}", ScanTypeIndex, RoutingIndex);
                Dictionary<string, string> cs = null;
                // SettingFileName wins when both sources are set; when both are empty cs stays
                // null and the method returns null without touching any property.
                if (!String.IsNullOrEmpty(SettingFileName))
                {
                    cs = LedService.LedCommon.XmlParser(SettingFileName, mark);
                }
                else if (!String.IsNullOrEmpty(SettingXml))
                {
                    cs = LedService.LedCommon.XmlParserXml(SettingXml, mark);
                }
                
                if (cs != null && cs.Count > 0)
                {
                    // The polarity array is created only when the section has at least one entry;
                    // slots for missing polarity keys stay 0.
                    bytes = new byte[3];
                    foreach (KeyValuePair<string, string> sets in cs)
                    {
                        // Keys other than the three polarity ones are written straight into this
                        // object, and unknown keys are ignored.
                        switch (sets.Key)
                        {
                            case "OePolarity":
                                bytes[0] = byte.Parse(sets.Value);
                                break;
                            case "DataPolarity":
                                bytes[1] = byte.Parse(sets.Value);
                                break;
                            case "LtPolarity":
                                bytes[2] = byte.Parse(sets.Value);
                                break;
                            case "DataDirection":
                                DataDirection = byte.Parse(sets.Value);
                                break;
                            case "AbcdOEValue":
                                ABCDOEValue = byte.Parse(sets.Value);
                                break;
                            case "AbcdAsOE":
                                ABCDOE = byte.Parse(sets.Value);
                                break;
                            case "AbcdCoding":
                                ABCDCoding = byte.Parse(sets.Value);
                                break;
                            case "UnitDataCount":
                                UnitDataCount = int.Parse(sets.Value);
                                break;
                            case "UnitScanWidth":
                                UnitScanWidth = byte.Parse(sets.Value);
                                break;
                            case "UnitWidth":
                                UnitWidth = byte.Parse(sets.Value);
                                break;
                            case "OneDataRows":
                                DataRows = byte.Parse(sets.Value);
                                break;
                            case "ScanType":
                                ScanType = byte.Parse(sets.Value);
                                break;
                            case "UnitDataList":
                                string[] datas = sets.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                // The list is replaced, not merged; for example "3,1,,2" yields
                                // [3, 1, 2] because empty entries are dropped.
                                UnitData.Clear();
                                for (int j = 0; j < datas.Length; j++)
                                {
                                    UnitData.Add(int.Parse(datas[j]));
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }

            }
            catch
            {
                // Any parse failure, such as non-numeric text or a byte value above 255, makes the
                // method return null, but properties assigned before the failing key keep their
                // new values.
                bytes = null;
            }
            return bytes;
        }

        /// <summary>
        /// 读取列设置，针对所有连续的设置项
        /// </summary>
        public void LoadAllFromFile()
        {
            // This must run first because it may change ABCDCoding, which selects the ABCD section
            // below; when it returns null nothing else is loaded.
            byte[] bs = LoadScanFromFile();
            if (bs != null)
            {
                string s = null;
                if (!String.IsNullOrEmpty(SettingFileName))
                {
                    // ABCDCoding 1, for example, selects "//AbcdCoding-1" and reads its "AbcdList"
                    // value as a comma-separated byte list.
                    s = LedService.LedCommon.XmlParser(SettingFileName,
                        string.Format("//AbcdCoding-{0:d}", ABCDCoding), "AbcdList");
                }
                else if (!String.IsNullOrEmpty(SettingXml))
                {
                    s = LedService.LedCommon.XmlParserXml(SettingXml,
                        string.Format("//AbcdCoding-{0:d}", ABCDCoding), "AbcdList");
                }


                // An empty or missing list leaves ABCDData unchanged; unlike LoadScanFromFile, a
                // bad value here is not caught and byte.Parse throws to the caller.
                if (!String.IsNullOrEmpty(s))
                {
                    string[] ds = s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    ABCDData.Clear();
                    for (int j = 0; j < ds.Length; j++)
                    {
                        ABCDData.Add(byte.Parse(ds[j]));
                    }
                }
            }
        }

        /// <summary>
        /// 拷贝一个对象
        /// </summary>
        /// <param name="routingSetting"></param>
        public void Copy(LedModel.Foundation.LedRoutingSetting routingSetting)
        {
            // Copies every property except SettingXml; list contents are copied into this object's
            // existing lists, so the two objects never share list instances.
            this.ScanType = routingSetting.ScanType;
            this.DataRows = routingSetting.DataRows;
            this.UnitWidth = routingSetting.UnitWidth;
            this.UnitScanWidth = routingSetting.UnitScanWidth;
            this.Has138Code = routingSetting.Has138Code;
            this.ABCDOE = routingSetting.ABCDOE;
            this.ABCDOEValue = routingSetting.ABCDOEValue;
            this.ABCDCoding = routingSetting.ABCDCoding;
            this.CKPolarity = routingSetting.CKPolarity; 
            this.ABCDPolarity = routingSetting.ABCDPolarity;
            this.UnitDataCount = routingSetting.UnitDataCount;
            this.PresetType = routingSetting.PresetType;
            this.RoutingIndex = routingSetting.RoutingIndex;
            this.ScanTypeIndex = routingSetting.ScanTypeIndex;
            this.RowOrder = routingSetting.RowOrder;
            this.TypeDescription = routingSetting.TypeDescription;
            this.DataDirection = routingSetting.DataDirection;
            this.UnitData.Clear();
            ((System.Collections.Generic.List<int>)this.UnitData).AddRange(routingSetting.UnitData);
            this.RGConnect = routingSetting.RGConnect;
            this.ABCDData.Clear();
            ((System.Collections.Generic.List<byte>)this.ABCDData).AddRange(routingSetting.ABCDData);
            this.SettingFileName = routingSetting.SettingFileName;
        }

        /// <summary>
        /// 转为字节
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes(byte[] bytePolarity)
        {
            // bytePolarity must hold at least three elements, in the order OE, data, LT, matching
            // the array LoadScanFromFile returns.
            byte oeLevel = bytePolarity[0],
                dataLevel = bytePolarity[1],
                  ltShift = bytePolarity[2];

            // Layout: 4 header bytes, 64 point slots, 16 ABCD bytes, then 9 control bytes, for 93
            // bytes in total.
            IList<byte> values = new List<byte>();
            //1	LED驱动类型数据(=4)
            values.Add(ScanType);
            //2	一个列数据对应的行数(=16点)
            values.Add(DataRows);
            //3	模块宽度( 8,16 ,32 ,48 ,64 ,96 )
            values.Add(UnitWidth);
            //4	模块中个数n( 0--64)单色01底列和01列设置(n=1)
            //双色模块 红点列、绿点列设置(n=2)
            //64 色模块 红、绿、蓝3 基色模块设置(n=3)
            values.Add((byte)UnitDataCount);
            //排列方式（数组中存储的是各个点的位置，最大64个）
            for (int k = 0; k < 64; k++)
            {
                if (k < UnitData.Count)
                {
                    // Each point is truncated to its low byte, for example 300 becomes 44; slots
                    // past the end of UnitData are padded with 0.
                    values.Add((byte)UnitData[k]);
                }
                else
                {
                    values.Add((byte)0x00);
                }
            }
            //65 与 66 选择系列和排列方式
            values[(values.Count - 2)] = (byte)ScanTypeIndex;
            // The last two of the 64 point slots, offsets 0x42 and 0x43, are overwritten with the
            // two indices, which is where Parse reads them. UnitData entries 62 and 63 therefore
            // never reach the output.
            values[(values.Count - 1)] = (byte)RoutingIndex;
            //67至132 当ABCD排列设为自定义方式时有效，存串行ABCD码表(默认为0)
            for (int k = 0; k < 16; k++)
            {
                // Only the first 16 ABCD entries are sent; shorter lists are zero-padded.
                if (k < ABCDData.Count)
                {
                    values.Add(ABCDData[k]);
                }
                else
                {
                    values.Add((byte)0x00);
                }
            }
            //133	ABCD及138等自动消隐功能( 255 和0，0 所选择ABCD 组为默认的ABCD，如用在P5 图文上，ABCD编码为25)-0H=255和0，0所选择ABCD组为默认的ABCD，如用在P5图文上，ABCD编码为25
            //1H=1所选的 ABCD组是自定义，ABCD的组与组之间空2扫
            //2H=2所选的 ABCD组是自定义，ABCD的组与组之间空3扫 (P5图文用.可不管此项，智能系统已设置）
            //3H=3所选的 ABCD组是自定义，ABCD的组与组之间空4扫 (P5图文用.可不管此项，智能系统已设置）
            values.Add(ABCDCoding);
            //134	ABCD 自动消隐功能( 0=关闭；1=打开)(P5 图文用.可不管此项，智能系统已设置)
            values.Add(ABCDOE);
            // 135	ABCD 消隐OE 值 0=OE 拉低，1=OE 拉高
            values.Add(ABCDOEValue);
            //136	驱动数据存储方向( 0=“左→右”，1= “右→左”，2=“上下单元反向，3= “上下单元顺序”
            values.Add(DataDirection);
            //137	OE调节寄存器
            values.Add(bytePolarity[0]);
            //138	数据调节寄存器
            values.Add(bytePolarity[1]);
            //139	ABCD极性调节
            //0=正确
            //1=ABCD 错位相隔 1 点
            //2=ABCD 错位相隔 2 点
            //3=ABCD 错位相隔 3 点
            values.Add(ABCDPolarity);
            //140	CK极性寄存器……
            values.Add(CKPolarity);
            //141	LT位移寄存器
            //圆点用0
            //方点用1
            values.Add(bytePolarity[2]);

            // The length is always 4 + 64 + 16 + 9 = 93, whatever the list sizes.
            byte[] bytes = new byte[values.Count];
            values.CopyTo(bytes, 0);
            values.Clear();
            values = null;
            return bytes;
        }

        /// <summary>
        /// 分离为字节
        /// </summary>
        /// <returns>返回字节byte[]</returns>
        public byte[] ToLBytes()
        {
            // Layout: two index bytes, which ParseL reads back, then ScanType, ABCDCoding, 64 ABCD
            // bytes, DataRows, UnitWidth, UnitScanWidth, a 2-byte count and 2 bytes per point. The
            // total is 73 + 2 × UnitData.Count.
            IList<byte> values = new List<byte>();
            //选列通讯
            values.Add((byte)ScanTypeIndex);
            values.Add((byte)RoutingIndex);

            //列驱动芯片通讯
            //命令0x04
            //occh 为列扫描类型，
            //65H：无锁存芯片
            //66H：有锁存芯片
            //67H：锁存共享芯片
            //数据68H
            values.Add((byte)ScanType);

            //编码127
            //0：直接列(不138 编码)
            //1：绿色列（绿色138 编码）
            //2：红色列（红色138 编码）
            //3：蓝色列（蓝色138 编码）
            values.Add(ABCDCoding);

            //ABCD列	32	个字节	设定ABCD 列
            for (int k = 0; k < 64; k++)
            {
                // Only the first 32 ABCD entries are used, so slots 32 to 63 are always zero.
                if (k < ABCDData.Count && k < 32)
                {
                    values.Add(ABCDData[k]);
                }
                else
                {
                    values.Add((byte)0x00);
                }
            }

            //行数	1	数据	一个列数据对应的行数(16
            values.Add(DataRows);

            //模块宽度	1	数据	模块宽度( 8,16 ,32 ,48 ,64 ,96
            values.Add(UnitWidth);

            //扫描宽度	1	数据	模块扫描宽度注:该参数为0时反转。
            values.Add(UnitScanWidth);

            //排列长度	1	数据	模块中个数n( 0--64)
            values.Add((byte)(UnitDataCount & 0xff));
            // The count is written little-endian, for example 300 gives 0x2C then 0x01. It comes
            // from UnitDataCount, not from UnitData.Count, so the two can disagree.
            values.Add((byte)((UnitDataCount >> 8) & 0xff));
            //排列方式	2n	数据	排列方式（数组中存储的是各个点的位置，最大64个）
            int l;
            for (int k = 0; k < UnitData.Count; k++)
            {
                l = UnitData[k];
                // Each point takes two little-endian bytes, for example 258 gives 0x02, 0x01.
                values.Add((byte)((l) & 0xFF));
                values.Add((byte)((l>>8) & 0xFF));
            }

            byte[] bytes = new byte[values.Count];
            values.CopyTo(bytes, 0);
            values.Clear();
            values = null;
            return bytes;
        }

        /// <summary>
        /// 重载Equal
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(Object obj)
        {
            // Returns 0 when both RoutingIndex and ScanTypeIndex match and -1 otherwise, never a
            // positive value, so it works only as an equality test on those two indices.
            int m = 0;
            try
            {
                LedModel.Foundation.LedRoutingSetting of = obj as LedModel.Foundation.LedRoutingSetting;
                if (this.RoutingIndex == of.RoutingIndex
                    && this.ScanTypeIndex == of.ScanTypeIndex)
                {
                    m = 0;
                }
                else
                {
                    m = -1;
                }
                return m;
            }
            catch (Exception ce)
            {
                // A null or non-LedRoutingSetting argument leaves of null, and the resulting
                // NullReferenceException is rethrown as a plain Exception carrying the same
                // message.
                throw new Exception(ce.Message);
            }
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void Dispose()
        {
            // After this call UnitData and ABCDData are null, so Copy, ToBytes, ToLBytes and the
            // Load methods throw if the object is used again.
            if (this.TypeDescription != null)
            {
                this.TypeDescription = null;
            }

            if (UnitData != null)
            {
                UnitData.Clear();
                UnitData = null;
            }
            if (ABCDData != null)
            {
                ABCDData.Clear();
                ABCDData = null;
            }

            if (SettingFileName != null)
            {
                SettingFileName = null;
            }
        }

        /// <summary>
        /// 转换为串行
        /// </summary>
        /// <returns> </returns>
        public string ToXml()
        {
            // Only the two indices are written; ParseXml reads the same element names, so a round
            // trip leaves every other property at its constructor default.
            StringBuilder s = new StringBuilder();
            s.AppendLine("<RoutingSetting>");
            s.AppendLine("<RoutingIndex>" + RoutingIndex + "</RoutingIndex>");
            s.AppendLine("<ScanTypeIndex>" + ScanTypeIndex + "</ScanTypeIndex>");
            s.AppendLine("</RoutingSetting>");
            return s.ToString();
        }

        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static LedModel.Foundation.LedRoutingSetting Parse(byte[] bytes)
        {
            LedModel.Foundation.LedRoutingSetting ers = new LedModel.Foundation.LedRoutingSetting();
            // Offsets 0x42 and 0x43 are where ToBytes puts the indices, so bytes needs at least 68
            // elements. A stored 0 maps to 4, and ScanType is set equal to the index.
            ers.ScanTypeIndex = bytes[0x42] == 0 ? 4 : bytes[0x42];  //A
            ers.ScanType = (byte)ers.ScanTypeIndex;
            ers.RoutingIndex = bytes[0x43];
            return ers;
        }

        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static LedModel.Foundation.LedRoutingSetting ParseL(byte[] bytes)
        {
            LedModel.Foundation.LedRoutingSetting ers = new LedModel.Foundation.LedRoutingSetting();
            int mark = 0;
            // Reads the first two bytes, matching the start of ToLBytes, with the same 0-to-4
            // substitution as Parse.
            ers.ScanTypeIndex = bytes[mark] == 0 ? 4 : bytes[mark]; mark++;
            ers.ScanType = (byte)ers.ScanTypeIndex;
            ers.RoutingIndex = bytes[mark]; mark++;
            return ers;
        }

        /// <summary>
        /// 解析为Xml
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static LedModel.Foundation.LedRoutingSetting ParseXml(XmlNode node)
        {
            LedModel.Foundation.LedRoutingSetting ers = new LedModel.Foundation.LedRoutingSetting();
            // Walks only the direct children; unknown elements are ignored, missing ones keep
            // defaults, and non-numeric text makes int.Parse throw.
            XmlNode child = node.FirstChild;
            if (child != null)
            {
                do
                {
                    string name = child.Name;
                    string value = child.InnerText;
                    switch (name)
                    {
                        case "RoutingIndex":
                            ers.RoutingIndex = int.Parse(value);
                            break;
                        case "ScanTypeIndex":
                            ers.ScanTypeIndex = int.Parse(value);
                            break;
                        default:
                            break;
                    }
                    child = child.NextSibling;
                }
                while (child != null);
            }
            return ers;
        }
        #endregion
    }
}
