#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedCmdType

    /// <summary>
    /// 命令对象接口派生类型
    /// </summary>
    public enum LedCmdType
    {
        /// <summary>
        /// Null is 0, so a default value names no command. The high nibble mostly marks the group:
        /// 0x0_ upload, 0x1_ read, 0x2_ and 0x3_ control, 0x4_ GPRS, 0x5_ WiFi, 0x7_ firmware, 0x8_
        /// time sequence, 0x9_ readback. The regions do not match this everywhere:
        /// Send_ScanTypeSetting is 0x56, Read_WiFi_Channel is 0x55 and Read_Time_Sequence is 0x81,
        /// so decide a command's kind by member, not by value range or region.
        /// Ctrl_Server_Heartbeat and Ctrl_User_Password are both 0x2E; they cannot both be case
        /// labels in one switch, converting 0x2E back yields a single name, and ToString may print
        /// either. Upload codes skip 0x0B to 0x0E before Send_End at 0x0F. Every value is at most
        /// 0x94, so each fits in one byte.
        /// </summary>
        Null = 0x00,

        #region 上传数据
        /// <summary>
        /// 上传开始命令
        /// </summary>
        Send_Begin = 0x01,

        /// <summary>
        /// 上传工程项参数命令
        /// </summary>
        Send_Panel_Parameter = 0x02,

        /// <summary>
        /// 上传工程项显示参数命令
        /// </summary>
        Send_Display_Parameter = 0x03,

        /// <summary>
        /// 上传工程项显示数据命令
        /// </summary>
        Send_Display_Data = 0x04,

        /// <summary>
        /// 上传工程项开始命令
        /// </summary>
        Send_Item_Begin = 0x05,

        /// <summary>
        /// 上传工程项参数和显示数据命令
        /// </summary>
        Send_Item_Parameter_Data = 0x06,

        /// <summary>
        /// 上传节目定时时间命令
        /// </summary>
        Send_Items_Timer = 0x07,
               

        /// <summary>
        /// 上传字库开始命令
        /// </summary>
        Send_Font_Begin = 0x08,

        /// <summary>
        /// 上传字库命令
        /// </summary>
        Send_Font_Data = 0x09,

        /// <summary>
        /// 上传扫描类型命令
        /// </summary>
        Send_ScanType = 0x0A,
               

        /// <summary>
        /// 上传结束命令
        /// </summary>
        Send_End = 0x0F,

        
        /// <summary>
        /// 上传扫描模式设置
        /// </summary>
        Send_ScanTypeSetting = 0x56, 
        #endregion 

        #region 读取数据
        /// <summary>
        /// 读取版本
        /// </summary>
        Read_Version = 0x11,

        /// <summary>
        /// 读取工程项参数命令
        /// </summary>
        Read_Panel_Parameter = 0x12,

        /// <summary>
        /// 读取工程项
        /// </summary>
        Read_Items = 0x13,

        /// <summary>
        /// 读取工程项开始命令
        /// </summary>
        Read_Item_Begin = 0x14,

        /// <summary>
        /// 读取工程项参数和显示数据命令
        /// </summary>
        Read_Item_Parameter_Data = 0x15,

        /// <summary>
        /// 读取播放时间命令
        /// </summary>
        Read_Items_Timer = 0x16,

        /// <summary>
        /// 读取设备参数
        /// </summary>
        Read_Device_Parameter = 0x17,

        /// <summary>
        /// 读取运行日志
        /// </summary>
        Read_Performance_Log = 0x18,

        /// <summary>
        /// 读取时序表
        /// </summary>
        Read_Time_Sequence = 0x81,
        #endregion 读取数据

        #region 控制指令
        /// <summary>
        /// 电源开命令
        /// </summary>
        Ctrl_Power_On = 0x21,

        /// <summary>
        /// 电源关命令
        /// </summary>
        Ctrl_Power_Off = 0x22,

        /// <summary>
        /// 对时命令
        /// </summary>
        Ctrl_Timing = 0x23,

        /// <summary>
        /// 控制亮度命令
        /// </summary>
        Ctrl_Luminance = 0x24,

        /// <summary>
        /// 定时开关机
        /// </summary>
        Ctrl_Timer_Switch = 0x25,

        /// <summary>
        /// 控制波特率命令
        /// </summary>
        Ctrl_BaudRate = 0x26,

        /// <summary>
        /// 控制卡号地址命令
        /// </summary>
        Ctrl_Card_Address = 0x27,

        /// <summary>
        /// 控制工程项命令
        /// </summary>
        Ctrl_Item = 0x28,

        /// <summary>
        /// 控制字符串 更新数据命令
        /// </summary>
        Ctrl_String_Update = 0x29,

        /// <summary>
        /// 控制字符串 删除数据命令
        /// </summary>
        Ctrl_String_Delete = 0x2A,

        /// <summary>
        /// 授权命令
        /// </summary>
        Ctrl_Authority = 0x2B,

        /// <summary>
        /// 授权回复确认命令
        /// </summary>
        Ctrl_Authority_Confirm = 0x2C,

        /// <summary>
        /// 找随机
        /// </summary>
        Ctrl_Find_Device = 0x2D,

        /// <summary>
        /// 服务器心跳包
        /// </summary>
        Ctrl_Server_Heartbeat = 0x2E,

        /// <summary>
        /// 设置LED用户账户密码
        /// </summary>
        Ctrl_User_Password = 0x2E,

        /// <summary>
        /// 恢复出厂 格式化
        /// </summary>
        Ctrl_Super_Initialize = 0x2F,

        /// <summary>
        /// 服务器 参数
        /// </summary>
        Ctrl_Server_Parameter = 0x34,

        /// <summary>
        /// MAC
        /// </summary>
        Ctrl_MAC = 0x35,

        /// <summary>
        /// IP地址
        /// </summary>
        Ctrl_IP_Address = 0x36,

        /// <summary>
        /// 设置服务器 模式
        /// </summary>
        Ctrl_Server_Mode = 0x37,

        /// <summary>
        /// 设置云平台参数
        /// </summary>
        Ctrl_CloudServer_Parameter = 0x38,

        /// <summary>
        /// 设置云服务器 模式
        /// </summary>
        Ctrl_CloudServer_Mode = 0x39,

        /// <summary>
        /// 设置DHCP
        /// </summary>
        Ctrl_DHCP_Mode = 0x3A,

        /// <summary>
        /// 设置 身份代号
        /// </summary>
        Ctrl_CloudServer_UserName = 0x3B,

        /// <summary>
        /// 设置DNS
        /// </summary>
        Ctrl_DNS = 0x3C,


        /// <summary>
        /// 设置GPRS主机
        /// </summary>
        Ctrl_GPRS_Host = 0x44,

        /// <summary>
        /// 设置 GPRS 接入点
        /// </summary>
        Ctrl_GPRS_APN = 0x45, 

        /// <summary>
        /// 设置GPRS工作状态
        /// </summary>
        Ctrl_GPRS_Working_State = 0x48,

        /// <summary>
        /// 设置 GPRS 设备编码
        /// </summary>
        Ctrl_GPRS_Device_Code = 0x49,

        /// <summary>
        /// 设置WiFi密钥
        /// </summary>
        Ctrl_WiFi_Password = 0x50,

        /// <summary>
        /// 设置WiFi名称
        /// </summary>
        Ctrl_WiFi_SSID = 0x51,

        /// <summary>
        /// 设置WiFi频道
        /// </summary>
        Ctrl_WiFi_Channel = 0x53,

        /// <summary>
        /// 读取WiFi频道
        /// </summary>
        Read_WiFi_Channel = 0x55,
        #endregion 控制指令


        #region 上传固件 LED卡固件升级

        /// <summary>
        /// 上传固件开始命令
        /// </summary>
        Send_Firmware_Begin = 0x71,

        /// <summary>
        /// 上传固件命令
        /// </summary>
        Send_Firmware_Data = 0x72,

        /// <summary>
        /// 上传固件结束命令
        /// </summary>
        Send_Firmware_End = 0x73,

        #endregion 上传固件 LED卡固件升级

        #region 时序
        /// <summary>
        /// 设备时序表
        /// </summary>
        Ctrl_Time_Sequence = 0x80,

        #endregion

        #region 其他命令
        /// <summary>
        /// 上传回读小节开始命令
        /// </summary>
        Send_Readback_Item_Begin = 0x90,

        /// <summary>
        /// 上传回读小节命令
        /// </summary>
        Send_Readback_Item = 0x91,

        /// <summary>
        /// 上传回读小节结束命令
        /// </summary>
        Send_Readback_Item_End = 0x92,

        /// <summary>
        /// 读取回读小节开始命令
        /// </summary>
        Read_Readback_Item_Begin = 0x93,

        /// <summary>
        /// 读取回读小节命令
        /// </summary>
        Read_Readback_Item = 0x94,

        #endregion 其他命令
    }

    #endregion LedCmdType
}
