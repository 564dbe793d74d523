#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedCSW

    /// <summary>
    /// LedCSW
    /// </summary>
    public enum LedCSW
    {
        /// <summary>
        /// Codes below 0x8000 are single bits, so several can be combined with OR; without [Flags],
        /// ToString prints such a combination as a number.
        /// </summary>
        OK = 0x00,
        Crc_Error = 0x01,
        Model_Error = 0x02,
        Version_Error = 0x04,
        /// <summary>
        /// 鉴权密码
        /// </summary>
        Authority_Key_Error = 0x08,
        In_Communication_Error = 0x10,
        Cmd_Parameter_Error = 0x20,
        RamInsufficient_Error = 0x40,
        Unknown_Cmd_Error = 0x80,
        RTC_Error = 0x0100,

        /// <summary>
        /// From here each code is 0x8000 plus one bit, e.g. Version_Unmatched 0x8004 = 0x8000 |
        /// 0x0004.
        /// </summary>
        OK2 = 0x8000,
        /// <summary>
        /// CRC #0 公用CRC校验
        /// CRC_ECC_Error #1 鉴权校验
        /// </summary>
        CRC_ECC_Error = 0x8001,
        /// <summary>
        /// 设备型号
        /// </summary>
        Model_Unmatched = 0x8002,
        Version_Unmatched = 0x8004,
        /// <summary>
        /// 通信协议 固件协议 固件协议
        /// </summary>
        Protocol_Version_Error = 0x8008,
        /// <summary>
        /// 存储空间不足
        /// </summary>
        Insufficient_Flash_Storage = 0x8010,
        /// <summary>
        /// 升级固件异常
        /// </summary>
        Upgrade_Firmware_Error = 0x8020,
        /// <summary>
        /// 设置密码太弱
        /// </summary>
        WiFi_Password_Low_Strength = 0x8040,
        User_Password_Low_Strength = 0x8080,
        Password_Unmatched = 0x8100,
        APP_Low_Version = 0x8200,
        Initialize_User_Password_Error = 0x8400,
        Parameter_Error = 0x8800,
        /// <summary>
        /// 0xC000 sets both 0x8000 and 0x4000.
        /// </summary>
        Unknown_Error = 0xC000
    }

    #endregion LedCSW
}
