namespace LedCommunication
{
    /// <summary>
    /// 通信类型枚举
    /// </summary>
    public enum CommState
    { 
        /// <summary>
        /// 正常传输
        /// </summary>
        Normal,
        /// <summary>
        /// 出错
        /// </summary>
        Error 
    };
    /// <summary>
    /// LED通信命令
    /// </summary>
    public enum LedCmdType : byte
    {
        #region Send数据发送命令
        /// <summary>
        /// 空命令
        /// </summary>
        Null = 0x00,
        /// <summary>
        /// 启动数据发送命令
        /// </summary>
        Send_Start = 0x01,
        /// <summary>
        /// 发送屏体参数
        /// </summary>
        Send_PanelParam = 0x02,
        /// <summary>
        /// 发送显示参数
        /// </summary>
        Send_DisParam = 0x03,
        /// <summary>
        /// 发送显示数据
        /// </summary>
        Send_DisData = 0x04,
        /// <summary>
        /// 发送素材数据
        /// </summary>
        Send_ItemArarData = 0x05,
        /// <summary>
        /// 发送节目数据
        /// </summary>
        Send_ProjectData = 0x06,
        /// <summary>
        /// 发送屏体名称
        /// </summary>
        Send_PanelName = 0x07,
        /// <summary>
        /// 关闭显示命令
        /// </summary>
        Send_Off = 0x0F,
        #endregion

        #region Read数据读取命令
        /// <summary>
        /// 读取版本
        /// </summary>
        Read_Version = 0x11,
        /// <summary>
        /// 读取屏体参数
        /// </summary>
        Read_PanelParam = 0x12,
        /// <summary>
        /// 读取硬件设置
        /// </summary>
        Read_Hardware = 0x13,
        /// <summary>
        /// 读取传感器
        /// </summary>
        Read_Sensor = 0x14,
        /// <summary>
        /// 读取节目
        /// </summary>
        Read_ProjectData = 0x15,
        /// <summary>
        /// 读取屏体名称
        /// </summary>
        Read_PanelName = 0x16,
        #endregion

        #region Ctrl数据设置命令
        /// <summary>
        /// 开机命令
        /// </summary>
        Ctrl_On = 0x21,
        /// <summary>
        /// 关机命令
        /// </summary>
        Ctrl_Off = 0x22,
        /// <summary>
        /// 校时命令
        /// </summary>
        Ctrl_Timing = 0x23,
        /// <summary>
        /// 亮度设置
        /// </summary>
        Ctrl_Luminance = 0x24,
        /// <summary>
        /// 传感器参数
        /// </summary>
        Ctrl_StartParam = 0x25,
        /// <summary>
        /// 通信波特率
        /// </summary>
        Ctrl_Baudrate = 0x26,
        /// <summary>
        /// 卡号绑定
        /// </summary>
        Ctrl_SetAdd = 0x27,
        /// <summary>
        /// 节目锁定
        /// </summary>
        Ctrl_Lockitem = 0x28,
        /// <summary>
        /// 节目解锁
        /// </summary>
        Ctrl_Closeitem = 0x29,
        /// <remarks>打开传感器</remarks>
        Ctrl_Sensor = 0x2A,
        /// <summary>
        /// 激活命令
        /// </summary>
        Ctrl_SetAuth = 0x2B,
        /// <summary>
        /// 读取设备信息
        /// </summary>
        Ctrl_GetAuth = 0x2C,
        /// <summary>
        /// 查找设备
        /// </summary>
        Ctrl_FindDevice = 0x2D,

        /// <summary>
        /// Each member's number is its command code, and the codes are grouped by their high
        /// nibble: 0x0_ for sending, 0x1_ for reading, 0x2_ to 0x5_ for control, and 0x7_ for
        /// updates. This member has no summary, and the codes jump from 0x2D here and skip others
        /// up to 0x55. So keep every value written out explicitly: a member added or moved without
        /// its own number would take the previous value plus one and silently shift the code it
        /// stands for. Because the enum is byte based, casting any byte to LedCmdType succeeds even
        /// for gaps such as 0x2E or 0x30. Check incoming codes with Enum.IsDefined before switching
        /// on them, or the unnamed value falls through to the default branch.
        /// </summary>
        Ctrl_ServerInfor = 0x34,

        /// <summary>
        /// 设置MAC
        /// </summary>
        Ctrl_SetMAC = 0x35,
        /// <summary>
        /// 设置远端IP地址
        /// </summary>
        Ctrl_SetIPAddress = 0x36,
        /// <summary>
        /// 设置GPRS或无线Host
        /// </summary>
        Ctrl_GPRSHost = 0x44,
        /// <summary>
        /// 读取GPRS或无线状态
        /// </summary>
        Ctrl_GPRSIsWorking = 0x48,
        /// <summary>
        /// 设置GPRS或无线设备码
        /// </summary>
        Ctrl_GPRS_DeviceCode = 0x49,
        /// <summary>
        /// WIFI修改密码
        /// </summary>
        Ctrl_WIFI_ChangePassword = 0x50,
        /// <summary>
        /// WIFI修改SSID
        /// </summary>
        Ctrl_WIFI_ChangeSSID = 0x51,
        /// <summary>
        /// WIFI设置频道
        /// </summary>
        Ctrl_WIFI_SetChannel = 0x53,
        /// <summary>
        /// WIFI读取频道
        /// </summary>
        Ctrl_WIFI_ReadChannel = 0x55,
        #endregion

        #region 升级相关的数据
        /// <summary>
        /// 发送升级命令
        /// </summary>
        Send_UpdateStart = 0x70,
        /// <summary>
        /// 发送升级的文件参数
        /// </summary>
        Send_UpdatePram = 0x71,
        /// <summary>
        /// 发送升级的文件数据
        /// </summary>
        Send_UpdateData = 0x72,
        /// <summary>
        /// 发送升级的结束命令
        /// </summary>
        Send_UpdateEnd = 0x73
        #endregion
    }
}
