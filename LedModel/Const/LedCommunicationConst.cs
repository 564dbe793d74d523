using LedModel.Enum;

namespace LedModel.Const
{
    /// <summary>
    /// Shared protocol and endpoint constants. Every const here is copied into calling assemblies
    /// at compile time, so changing one takes effect only after those callers are rebuilt; the two
    /// static readonly arrays are read at run time instead. PackgeLength exceeds FrameLength by 15
    /// bytes (1039 - 1024), so the two must change together. ProtocolVersion (49) appears in both
    /// compatible-version lists, while ProtocolVersionV4 (0x41) appears in neither. UDPListenPort
    /// and UDPRemotePort share 58258. The send and receive lists currently hold the same values but
    /// are separate arrays, so each must be edited on its own.
    /// </summary>
    public class LedCommunicationConst
    {
        #region 协议
        /// <summary>
        /// 发送帧头
        /// </summary>
        public const byte ProtocolSendHead = 0x78;

        /// <summary>
        /// 接收帧头
        /// </summary>
        public const byte ProtocolReceiveHead = 0x79;

        /// <summary>
        /// 发送端版本号（3.49以上）
        /// </summary>
        public const byte ProtocolVersion = 49;

        /// <summary>
        /// 客户端版本号v4
        /// </summary>
        public const byte ProtocolVersionV4 = 0x41;

        /// <summary>
        /// 结尾标识
        /// </summary>
        public const byte ProtocolEnd = 0xA5;

        /// <summary>
        /// 单帧数据长度
        /// </summary>
        public const int FrameLength = 1024;

        /// <summary>
        /// 单包里帧数据长度
        /// </summary>
        public const int PackgeLength = 1039;



        /// <summary>
        /// 地址偏移
        /// </summary>
        public const byte AddressOffsetLength = 4;




        #endregion

        #region GPRS打洞
        /// <summary>
        /// GPRS打洞服务器IP（调试）
        /// </summary>
        public const string GPRSHoleServer = "203.0.113.10";

        /// <summary>
        /// GPRS打洞服务器端口（调试）
        /// </summary>
        public const int GPRSHoleServerPort = 9000;
        /// <summary>
        /// GPRS打洞本地端口（调试）
        /// </summary>
        public const int GPRSHoleLocalPort = 58585;

        #endregion

        #region WiFI连接
        /// <summary>
        /// WiFI连接服务端IP
        /// </summary>
        public const string WiFiServerIP = "10.10.100.1";
        /// <summary>
        /// WiFI连接服务端端口
        /// </summary>
        public const int WiFiServerPort = 8899;


        /// <summary>
        /// WiFi本地端口
        /// </summary>
        public const int WiFiLocalPort = 60260;
        #endregion

        #region UDP通信
        /// <summary>
        /// UDP监听端口
        /// </summary>
        public const int UDPListenPort = 58258;
        /// <summary>
        /// UDP远端端口
        /// </summary>
        public const int UDPRemotePort = 58258;
        /// <summary>
        /// UDP本地端口
        /// </summary>
        public const int UDPLocalPort = 28888;
        #endregion

        #region 云服务器连接
        /// <summary>
        /// 云服务器连接方式（调试）
        /// </summary>
        public const LedCloudServerAccessMode CloudServerAccessMode_Debug = LedCloudServerAccessMode.Ip;

        /// <summary>
        /// 云服务器IP（调试）
        /// </summary>
        public const string CloudServerIPAddress_Debug = "203.0.113.20";

        /// <summary>
        /// 云服务器连接方式（发布）
        /// </summary>
        public const LedCloudServerAccessMode CloudServerAccessMode_Release = LedCloudServerAccessMode.Domain;

        /// <summary>
        /// 云服务器域名（默认）
        /// </summary>
        public const string CloudServerDomainName_Release = "server1.cloudhost.example";

        /// <summary>
        /// 云服务器域名（外贸）
        /// </summary>
        public const string CloudServerDomainName_ForeignTrade_Release = "server2.cloudhost.example";


        #endregion

        /// <summary>
        /// 兼容的协议版本号
        /// </summary>
        public static readonly byte[] ProtocolSendVersionList = new byte[] { 0x09, 49, 52 };

        /// <summary>
        /// 兼容的协议版本号
        /// </summary>
        public static readonly byte[] ProtocolReceiveVersionList = new byte[] { 0x09, 49, 52 };
    }
}
