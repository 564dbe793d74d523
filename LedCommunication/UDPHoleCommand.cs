namespace LedCommunication
{
    /// <summary>
    /// The values are one-byte codes counted from 0x01. Renumbering them changes the byte each
    /// command maps to.
    /// </summary>
    public enum UDPHoleCommand : byte
    {
        /// <summary>
        /// 注册到服务器，wifi类设备
        /// </summary>
        RegisterToServer = 0x01,
        /// <summary>
        /// 发送心跳
        /// </summary>
        SendHeartbeat = 0x02,
        /// <summary>
        /// 请求连接
        /// </summary>
        RequestConnect = 0x03,
        /// <summary>
        /// 设备信息
        /// </summary>
        DeviceInfo = 0x04,
        /// <summary>
        /// 发送测试数据
        /// </summary>
        SendTestData = 0x05
    }
}
