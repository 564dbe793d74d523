/*
 * Holds the settings of one LED controller and turns some of them into the byte forms sent to the
 * hardware. Plain properties keep addresses, ports, baud rates, sizes, colours and polarities.
 * Derived getters combine these with the model table in LedSystemConst, looked up through
 * ModelIndex, to give height, width, area and storage limits. Setting LedModel keeps ModelIndex in
 * step, so the limits follow the model when it is set through that property. The MAC, IP and
 * network-config getters build fixed-length byte arrays, and programme items hang off ItemList,
 * filled through AddItem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Net;
using System.Net.NetworkInformation;
namespace LedControl
{
    [Serializable()]
    public class LedPanel
    {
        /// <summary>
        /// Raw network state value; only NeedBoradcast reads it, through integer division by two.
        /// </summary>
        private int status;

        public int Status
        {
            get { return status; }
            set { status = value; }
        }
        /// <summary>
        /// 检查当前网络状态，如果是广播状态，则使用广播地址
        /// </summary>
        public bool NeedBoradcast
        {
            get
            {
                // Integer division truncates toward zero, so this is true for status -1, 0 and 1:
                // status 1 gives 0 and returns true, while status 2 gives 1 and returns false.
                if (status / 2 == 0)
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Starts at 1. CommString shows the IP address when this is not 0, and shows the broadcast
        /// text when it is 0.
        /// </summary>
        private int linkModel = 1;
        /// <summary>
        /// 控制卡连接模式，0为广播模式，1为单机模式
        /// </summary>
        public int LinkModel
        {
            get { return linkModel; }
            set { linkModel = value; }
        }
        private bool sizeChanged;
        /// <summary>
        /// 点阵块大小是否更改过
        /// </summary>
        public bool SizeChanged
        {
            get { return sizeChanged; }
            set { sizeChanged = value; }
        }
        private int gray = 1;

        public int Gray
        {
            get { return gray; }
            set { gray = value; }
        }
        private int disappearTime=128;
        /// <summary>
        /// 屏幕显示消失的时间
        /// </summary>
        public int DisappearTime
        {
            get { return disappearTime; }
            set { disappearTime = value; }
        }
        private int refreshScreen;
        /// <summary>
        /// 屏幕刷新频率
        /// </summary>
        public int RefreshScreen
        {
            get { return refreshScreen; }
            set { refreshScreen = value; }
        }
        private string id;
        /// <summary>
        /// panel的ID，为创建时期的年月日时分秒形式，实际用于存储文件的文件夹名字，为了避免重名的风险
        /// </summary>
        public String ID
        {
            get { return id; }
            set { id = value; }
        }
        private int address;

        /// <summary>
        /// Led 地址，两字节表示
        /// </summary>
        public int Address
        {
            get { return address; }
            set { address = value; }
        }

        /// <summary>
        /// Kept apart from Address; AddressHeight and AddressLow split only Address, never this
        /// value.
        /// </summary>
        private int addressNew;

        /// <summary>
        /// Led 地址，两字节表示
        /// </summary>
        public int AddressNew
        {
            get { return addressNew; }
            set { addressNew = value; }
        }
        /// <summary>
        /// 显示屏地址高字节
        /// </summary>
        public int AddressHeight
        {
            // Upper byte of the two-byte address: for address 258 (0x0102) this gives 1, and
            // AddressLow gives 2. Addresses above 0xFFFF leave more than eight bits here.
            get { return address >> 8; }
        }
        /// <summary>
        /// 显示屏地址低字节
        /// </summary>
        public int AddressLow
        {
            get { return address & 0xff; }
        }
        /// <summary>
        /// Position of the model in LedSystemConst.LedModelInfoList. The LedModel setter and the
        /// second constructor refresh it, and MaxHeight, MaxWidth and MaxStorageLength index the
        /// table with it.
        /// </summary>
        private int modelIndex = 0;

        public int ModelIndex
        {
            get { return modelIndex; }
            set { modelIndex = value; }
        }
        /// <summary>
        /// 获取最大数据高度
        /// </summary>
        public int MaxHeight
        {
            get
            {
                //获取支持所选颜色类型显示的最大高度，双色则要减少一半。
                if (colorListIndex == 0)
                {
                    LedModelInfo m = LedSystemConst.LedModelInfoList[ModelIndex];
                    return m.MaxHeight;
                }
                else
                {
                    // With a non-zero colour index only ZH_E5 and ZH_U5 lose height. Indexes 1 and
                    // 2 halve it, and any other non-zero index quarters it, so a table height of
                    // 64 becomes 32 or 16. Other models keep the full table height whatever the
                    // colour index.
                    if (ledModel == LedModel.ZH_E5 || ledModel == LedModel.ZH_U5)
                    {
                        if (colorListIndex == 1 || colorListIndex == 2)
                        {
                            LedModelInfo m = LedSystemConst.LedModelInfoList[ModelIndex];
                            return m.MaxHeight / 2;
                        }
                        else
                        {
                            LedModelInfo m = LedSystemConst.LedModelInfoList[ModelIndex];
                            return m.MaxHeight / 4;
                        }

                    }
                    else
                        return LedSystemConst.LedModelInfoList[ModelIndex].MaxHeight;
                }
            }
        }
        /// <summary>
        /// 获取最大数据宽度
        /// </summary>
        public int MaxWidth
        {
            get
            {
                return LedSystemConst.LedModelInfoList[ModelIndex].MaxWidth;
            }
        }
        /// <summary>
        /// 获取最大存储数据量(字节数)
        /// </summary>
        public int MaxStorageLength
        {
            get
            {
                //这个数字减去存储参数和用户信息的空间
                int x = LedSystemConst.LedModelInfoList[ModelIndex].FlashSize * 1024*128 ;
                // The reserved 32768 bytes are taken off the capacity computed above. For a
                // FlashSize of 4 this is 4 × 1024 × 128 = 524288, minus 32768, giving 491520
                // bytes.
                x = x - 32768;
                return x;
            }
        }
        /// <summary>
        /// Colour mode read by MaxHeight and MaxArea: 0 leaves the limits whole, 1 and 2 halve
        /// them, and larger values can quarter them.
        /// </summary>
        private int colorListIndex = 0;

        public int ColorListIndex
        {
            get { return colorListIndex; }
            set { colorListIndex = value; }
        }
        private IList<Color> colorList;
        /// <summary>
        /// 可使用的颜色列表，与硬件相关
        /// </summary>
        public IList<Color> ColorList
        {
            get { return colorList; }
            set { colorList = value; }
        }
        /// <summary>
        /// 控制卡带载面积
        /// </summary>
        public int MaxArea
        {
            get
            {
                // Starts from the load area LedSystemConst gives for the model, then scales it by
                // the colour index. Unlike MaxHeight, this scaling applies to every model.
                int result = LedSystemConst.GetControlSize(this.ledModel);
                if (this.ColorListIndex == 0)//单色
                {
                    return result;
                }
                else if (this.ColorListIndex == 2 || this.ColorListIndex == 1)//双色，
                {
                    return result / 2;
                }
                else
                {
                    // IndexOf is case-sensitive and must be greater than 0, so only a model whose
                    // enum name has an uppercase M after its first character keeps the full area.
                    // ZH_Um has a lowercase m, so with a colour index of 3 or more its area is
                    // divided by four.
                    if (this.ledModel.ToString().IndexOf('M') > 0)
                    {
                        return result;
                    }
                    return result / 4;
                }
            }
        }
        private LedModel ledModel;
        /// <summary>
        /// 点阵型号
        /// </summary>
        public LedModel LedModel
        {
            get
            {
                return ledModel;
            }
            set
            { 
                ledModel = value;
                // Keeps ModelIndex matched to the model. Assigning ModelIndex directly does not
                // change LedModel, so the two can then disagree.
                modelIndex = LedSystemConst.getIndexOfModel(value);
            }
        }
        private LedPanelDirectionType direction;
        /// <summary>
        /// 屏幕方向
        /// </summary>
        public LedPanelDirectionType Direction
        {
            get { return direction; }
            set { direction = value; }
        }
        private LedColorModel baseColor;

        public LedColorModel BaseColor
        {
            get { return baseColor; }
            set { baseColor = value; }
        }
        private int newBaudRate;
        /// <summary>
        /// 新波特率
        /// </summary>
        public int NewBaudRate
        {
            get { return newBaudRate; }
            set { newBaudRate = value; }
        }
        private int oldBaudRate;
        /// <summary>
        /// 旧波特率
        /// </summary>
        public int OldBaudRate
        {
            // An unset (zero) baud rate reads back as 38400, so CommString shows 38400 rather than
            // 0 for a serial panel.
            get { if (oldBaudRate == 0)return 38400; else return oldBaudRate; }
            set { oldBaudRate = value; }
        }
        private int frequency = 1;
        /// <summary>
        /// 屏幕刷新频率
        /// </summary>
        public int ScanFrequency
        {
            get { return frequency; }
            set { frequency = value; }
        }
        private int frameLength;
        /// <summary>
        /// 数据帧长度
        /// </summary>
        public int FrameLength
        {
            get { return frameLength; }
            set { frameLength = value; }
        }
        private int oldHeight;
        /// <summary>
        /// 控制器大小
        /// </summary>
        public int OldHeight
        {
            get { return oldHeight; }
            set { oldHeight = value; }
        }
        private int height;
        /// <summary>
        /// 控制器大小
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }
        private int oldWidth;
        /// <summary>
        /// 控制器大小
        /// </summary>
        public int OldWidth
        {
            get { return oldWidth; }
            set { oldWidth = value; }
        }
        private int width;
        /// <summary>
        /// 控制器大小
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        /// <summary>
        /// 文件存储文件夹
        /// </summary>
        public string SaveDir
        {
            get
            {
                // Built from the current ID, so changing ID changes where files are looked for.
                // The trailing backslash lets callers append a file name directly.
                return LedSystemConst.ProjectDir + "\\" + ID + "\\";
            }
        }
        private int index = 0;
        /// <summary>
        /// 在工程中的排序
        /// </summary>
         public int Index
        {
            get { return index; }
            set { index = value; }
        }
        private LedItem item;
        /// <summary>
        /// 节目栏
        /// </summary>
        public LedItem Item
        {
            get { return item; }
            set { item = value; }
        }
        private LedLuminance luminance = null;
        /// <summary>
        /// 节目亮度设置，自动调节屏幕的亮度，其实就是播放的时候变量。
        /// </summary>
        public LedLuminance Luminance
        {
            // Created on first read, so this getter never returns null, even after null has been
            // assigned.
            get { if (luminance == null)luminance = new LedLuminance(); return luminance; }
            set { luminance = value; }
        }
        private LedStartAndClose startSetting;
        /// <summary>
        /// 开关机设置，这时一种时钟定时器
        /// </summary>
        public LedStartAndClose StartSetting
        {
            // Also created on first read, as Luminance is.
            get { if (startSetting == null)startSetting = new LedStartAndClose(); return startSetting; }
            set { startSetting = value; }
        }
        private IList<LedItem> itemList = null;
        /// <summary>
        /// 节目列表，一个控制器可以有多个节目
        /// </summary>
        public IList<LedItem> ItemList
        {
            get { return itemList; }
            set { itemList = value; }
        }
        private string macNew;
        /// <summary>
        /// 新Mac地址
        /// </summary>
        public string MacNew
        {
            get { return macNew; }
            set { macNew = value; }
        }
        /// <summary>
        /// Field behind MacOld. It starts as twelve F characters, so MacDataOld gives six 0xFF
        /// bytes until an address is set.
        /// </summary>
        private string macInuse = "FFFFFFFFFFFF";
        /// <summary>
        /// MAC地址
        /// </summary>
        public string MacOld
        {
            get { return macInuse; }
            set { macInuse = value; }
        }

        /// <summary>
        /// 新MAC地址的6个字节数组形式
        /// </summary>
        public byte[] MacDataNew
        {
            get
            {
                byte[] data = new byte[6];
                // Pads on the left with F to twelve hex digits and writes the result back into
                // macNew. A short value like 1234 becomes FFFFFFFF1234 and yields FF FF FF FF 12
                // 34.
                macNew = macNew.PadLeft(12, 'F');
                if (macNew.Length > 12)
                {
                    // Longer input keeps only its first twelve characters, so the string must be
                    // bare hex digits. With colon separators, a pair such as :B reaches
                    // Convert.ToByte and it throws FormatException.
                    macNew = macNew.Substring(0, 12);
                }
                for (int i = 0; i < 6; i++)
                {
                    data[i] = Convert.ToByte(macNew.Substring(i * 2, 2), 16);
                }
                return data;
            }
        }
        /// <summary>
        /// 旧MAC地址的6个字节数组形式
        /// </summary>
        public byte[] MacDataOld
        {
            get
            {
                // An empty MacOld becomes twelve zeros before padding. This gives six zero bytes
                // instead of the FF bytes that padding alone would give, and the change is stored
                // back into MacOld.
                if (MacOld == "")
                {
                    MacOld = "000000000000";
                }
                byte[] data = new byte[6];
                MacOld = MacOld.PadLeft(12, 'F');
                if (MacOld.Length > 12)
                {
                    MacOld = MacOld.Substring(0, 12);
                }
                for (int i = 0; i < 6; i++)
                {
                    data[i] = Convert.ToByte(MacOld.Substring(i * 2, 2), 16);
                }
                return data;
            }
        }
        private IPAddress ipOld =new IPAddress(new byte[]{255,255,255,255});
        /// <summary>
        /// IP地址（硬件以太网模式下用）
        /// </summary>
        public IPAddress IPOld
        {
            get { return ipOld; }
            set { ipOld = value; }
        }
        private IPAddress ipNew;
        //个修改IP为新IP
        public IPAddress IPNew
        {
            get { return ipNew; }
            set { ipNew = value; }
        }

        /// <summary>
        /// 获取新IP地址的byte数组形式
        /// </summary>
        public byte[] IPDataNew
        {
            get
            {
                string ip = ipNew.ToString();
                string[] data = ip.Split('.');
                byte[] IPbyte = new byte[4];
                for (int j = 0; j < IPbyte.Length; j++)
                {
                    try
                    {
                        IPbyte[j] = (byte)int.Parse(data[j]);
                    }
                    catch
                    {
                        IPbyte[j] = 255;
                    }
                }
                return IPbyte;
            }
        }
        /// <summary>
        /// 获取旧IP地址的byte数组形式
        /// </summary>
        public byte[] IPDataOld
        {
            get
            {
                // Same conversion as IPDataNew, applied to IPOld.
                string ip = ipOld.ToString();
                string[] data = ip.Split('.');
                byte[] IPbyte = new byte[4];
                for (int j = 0; j < IPbyte.Length; j++)
                {
                    try
                    {
                        IPbyte[j] = (byte)int.Parse(data[j]);
                    }
                    catch
                    {
                        IPbyte[j] = 255;
                    }
                }
                return IPbyte;
            }
        }
        /// <summary>
        /// 剩余的所有网络配置
        /// </summary>
        public IPAddress ServerIPAddress = new IPAddress(new byte[] { 0, 0, 0, 0 });
        public IPAddress ServerGetaway = new IPAddress(new byte[] { 0, 0, 0, 0 });
        public IPAddress ServerSubmask = new IPAddress(new byte[] { 0, 0, 0, 0 });
        public IPAddress DeviceGetaway = new IPAddress(new byte[] { 0, 0, 0, 0 });
        public IPAddress DeviceSubmask = new IPAddress(new byte[] { 0, 0, 0, 0 });
        /// <summary>
        /// GetNetworkConfig writes each port as two big-endian bytes, so only values up to 65535
        /// keep every bit.
        /// </summary>
        public int ServerSendPort;
        public int ServerReceivePort;
        public int DeviceSendPort;
        public int DeviceReceivePort;
        public IPAddress LocalIPAddress = new IPAddress(new byte[] { 0, 0, 0, 0 });
        /// <summary>
        /// 获取网络配置列表的字节数组形式
        /// </summary>
        /// <returns></returns>
        public byte[] GetNetworkConfig()
        {
            // Builds a fixed-order block. The order is: server IP, server mask, server gateway,
            // server send and receive ports, then device mask, device gateway, device send and
            // receive ports. With IPv4 addresses this is 5 × 4 + 4 × 2 = 28 bytes. Each mask comes
            // before its gateway, so moving any step shifts every later byte position.
            IList<byte> data = new List<byte>();
            byte[] temp = ServerIPAddress.GetAddressBytes();
            for (int i = 0; i < temp.Length; i++)
            {
                data.Add(temp[i]);
            }
            temp = ServerSubmask.GetAddressBytes();
            for (int i = 0; i < temp.Length; i++)
            {
                data.Add(temp[i]);
            }
            temp = ServerGetaway.GetAddressBytes();
            for (int i = 0; i < temp.Length; i++)
            {
                data.Add(temp[i]);
            }
            // High byte first: port 8000 (0x1F40) is written as 0x1F then 0x40.
            data.Add((byte)(ServerSendPort >> 8));
            data.Add((byte)(ServerSendPort));
            data.Add((byte)(ServerReceivePort >> 8));
            data.Add((byte)(ServerReceivePort));
            temp = DeviceSubmask.GetAddressBytes();
            for (int i = 0; i < temp.Length; i++)
            {
                data.Add(temp[i]);
            }
            temp = DeviceGetaway.GetAddressBytes();
            for (int i = 0; i < temp.Length; i++)
            {
                data.Add(temp[i]);
            }
            data.Add((byte)(DeviceSendPort >> 8));
            data.Add((byte)(DeviceSendPort));
            data.Add((byte)(DeviceReceivePort >> 8));
            data.Add((byte)(DeviceReceivePort));
            byte[] result = new byte[data.Count];
            data.CopyTo(result, 0);
            return result;
        }
        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string description;
        /// <summary>
        /// 控制器描述
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// 通讯方式描述
        /// </summary>
        public string CommString
        {
            get
            {
                // Every result starts with an underscore, and a port type not matched below yields
                // just that underscore. A serial panel on COM3 at 9600 gives _COM3,9600.
                string result = "_";
                if (PortType == LedPortType.Ethernet)
                {
                    if (linkModel == 0)
                    {
                        // In link mode 0 the text comes from LedSystemConst.ML.GetStr for
                        // Source_BrodcastSend instead of an IP address.
                        result += LedSystemConst.ML.GetStr("Source_BrodcastSend");
                    }
                    else
                        result += ipOld.ToString();
                }
                else if (PortType == LedPortType.DirectSerialPort)
                {
                    result += PortName + "," + OldBaudRate.ToString();
                }
                else if (PortType == LedPortType.Wifi)
                {
                    result += "WIFI";
                }
                else if (PortType == LedPortType.USB)
                {
                    result += "USB";
                }
                else if (PortType == LedPortType.GPRS)
                {
                    result += "GPRS";
                }
                return result;
            }
        }
        /// <summary>
        /// 通讯方式，
        /// </summary>
        private LedPortType portType;

        public LedPortType PortType
        {
            get { return portType; }
            set { portType = value; }
        }
        /// <summary>
        /// 新通讯端口
        /// </summary>
        private string portName = "COM1";
        public string PortName
        {
            get { return portName; }
            set { portName = value; }
        }
        private bool lastAllSend = false;
        /// <summary>
        /// 记录上一次是否是全屏播放的控制器
        /// </summary>
        public bool LastAllSend
        {
            get { return lastAllSend; }
            set { lastAllSend = value; }
        }
        private byte version;
        /// <summary>
        /// 版本号
        /// </summary>
        public byte Version
        {
            get { return version; }
            set { version = value; }
        }
        private int versionHardware;
        /// <summary>
        /// 控制卡库版本
        /// </summary>
        public int VersionHardware
        {
            get { return versionHardware; }
            set { versionHardware = value; }
        }
        private int versionApp;
        public int VersionApp
        {
            get { return versionApp; }
            set { versionApp = value; }
        }
        private decimal zoon = 1.0M;
        /// <summary>
        /// 扫描电阻
        /// </summary>
        public decimal Zoon
        {
            get { return zoon; }
            set { zoon = value; }
        }
        private bool oePolarity;
        /// <summary>
        /// OE极性
        /// </summary>
        public bool OEPolarity
        {
            get { return oePolarity; }
            set { oePolarity = value; }
        }
        private bool dataPolarity;
        /// <summary>
        /// 数据极性
        /// </summary>
        public bool DataPolarity
        {
            get { return dataPolarity; }
            set { dataPolarity = value; }
        }
        private int lineScanNum;
        /// <summary>
        /// 每行扫描数
        /// </summary>
        public int LineScanNum
        {
            get { return lineScanNum; }
            set { lineScanNum = value; }
        }
        private string gprsDeviceID = "";
        /// <summary>
        /// GPRS设备ID
        /// </summary>
        public string GprsDeviceID
        {
            get { return gprsDeviceID; }
            set { gprsDeviceID = value; }
        }
        private int lockupItemIndex;

        private int singalType;
        /// <summary>
        /// 信号类型
        /// </summary>
        public int SingalType
        {
            get { return singalType; }
            set { singalType = value; }
        }
        private LedRoutingSetting routingSetting;
        /// <summary>
        /// 布线设置
        /// 负责实现布线的逻辑
        /// </summary>
        public LedRoutingSetting RoutingSetting
        {
            get 
            { 
                // Created on first read, as Luminance is, so the getter never returns null.
                if (routingSetting == null)
                {
                    routingSetting = new LedRoutingSetting();
                }
                return routingSetting;
            }
            set { routingSetting = value; }
        }

        private string panelGroup=null;
        /// <summary>
        /// 地址集合
        /// </summary>
        public string PanelGroup
        {
            get { return panelGroup; }
            set { panelGroup = value; }
        }
        /// <summary>
        /// 多组口等于下一个口
        /// </summary>
        private int lockItemNum = 1;
        public int LockItemNum
        {
            get { return lockItemNum; }
            set { lockItemNum = value; }
        }
        /// <summary>
        /// 控制器下内容的总数
        /// </summary>
        public int ContentNum
        {
            get
            {
                int result = 0;
                // Sums the ContentNum of every item; both constructors give ItemList an empty
                // list, so a new panel counts 0.
                foreach (var item in itemList)
                {
                    result += item.ContentNum;
                }
                return result;
            }
        }
        /// <summary>
        /// Defaults to a USB controller of model ZH_Um at address 1, sized 512 × 32. Assigning
        /// LedModel through the property also sets ModelIndex.
        /// </summary>
        public LedPanel()
        {
            colorList = new List<Color>();
            colorList.Add(Color.Red);
            this.BaseColor = LedColorModel.Red;
            this.LedModel = LedModel.ZH_Um;
            PortType = LedPortType.USB;
            oldBaudRate = 38400;
            newBaudRate = 38400;
            PortName = "COM1";
            Direction = LedPanelDirectionType.Normal;
            address = 1;
            id = "1_" + LedSystemConst.GetDatetimNow();
            ItemList = new List<LedItem>();
            width = 512;
            height = 32;
            zoon = 1M;
            frameLength = 1024;
        }
        /// <summary>
        /// The ID here begins with the given address rather than 1, and the width defaults to 128
        /// instead of 512.
        /// </summary>
        public LedPanel(LedModel pModel, LedPortType pPortType, int pBaudRate, string pPortName, IPAddress pIP, int pLedAddress)
        {
            colorList = new List<Color>();
            colorList.Add(Color.Red);
            this.LedModel = pModel;
            PortType = pPortType;
            oldBaudRate = pBaudRate;
            PortName = pPortName;
            newBaudRate = pBaudRate;
            Direction = LedPanelDirectionType.Normal;
            address = pLedAddress;
            id = address.ToString() + "_" + LedSystemConst.GetDatetimNow();
            BaseColor = LedColorModel.Red;
            ItemList = new List<LedItem>();
            width = 128;
            height = 32;
            zoon = 1M;
            address = pLedAddress;
            frameLength = 1024;
            modelIndex = LedSystemConst.getIndexOfModel(pModel);
        }
        /// <summary>
        /// 获取系统参数
        /// </summary>
        /// <returns>字节数组</returns>
        public byte[] GetParam()
        {
            return null;
        }
        /// <summary>
        /// 获取列表中内容发送时所有数据集合
        /// </summary>
        /// <returns></returns>
        public IList<byte[]> GetPanelData()
        {
            return null;
        }
        /// <summary>
        /// 获取选中块的发送数据列表
        /// </summary>
        /// <returns>需要自绘模式发送则返回图片形式，非自绘模式返回数据形式</returns>
        public IList<byte[]> GetSubareData()
        {
            return null;
        }
        /// <summary>
        /// 返回显示内容的参数
        /// </summary>
        /// <returns></returns>
        public byte[] GetParamData()
        {
            return null;
        }
        /// <summary>
        /// 返回显示数据内容
        /// </summary>
        /// <returns></returns>
        public byte[] GetLedData()
        {
            return null;
        }

        /// <summary>
        /// 保存当前配置文件
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            return false;
        }
        /// <summary>
        /// 添加节目栏
        /// </summary>
        /// <param name="pItem"></param>
        public void AddItem(LedItem pItem)
        {
            // Sets the back-reference first, then makes the item the current Item and appends it.
            // After the call, Item is the newly added entry.
            pItem.ParentPanel = this;
            this.item = pItem;
            this.itemList.Add(pItem);
        }
    }
}
