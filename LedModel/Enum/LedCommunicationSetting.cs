#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedCommunicationSetting

    /// <summary>
    /// 详细通信设置标识
    /// </summary>
    public enum LedCommunicationSetting
    {
        /// <summary>
        /// DHCP模式
        /// </summary>
        DHCP = 0x01,
        /// <summary>
        /// 固定IP
        /// </summary>
        FixedIP = 0x02,
        /// <summary>
        /// MAC地址
        /// </summary>
        MACAddress = 0x04,
        /// <summary>
        /// 串口
        /// </summary>
        SerialPort = 8,
        /// <summary>
        /// 用户名密码
        /// </summary>
        AuthorityPassword = 0x10,
        /// <summary>
        /// 本地服务器
        /// </summary>
        LocalServer = 32,
        /// <summary>
        /// 云服务器
        /// </summary>
        CloudServer = 64,
        /// <summary>
        /// GPRS接入点
        /// </summary>
        GPRSAPN = 128
    }

    #endregion LedCommunicationSetting
}
