using System;

namespace LedService.Enum
{
    /// <summary>
    /// 终端认证方式
    /// </summary>
    public enum CertificationWay
    {
        /// <summary>
        /// 手机
        /// </summary>
        Mobile,

        /// <summary>
        /// 二维码
        /// </summary>
        QRCode
    }

    /// <summary>
    /// 终端认证状态
    /// </summary>
    public enum CertificationState
    {
        /// <summary>
        /// 联机
        /// </summary>
        Online,

        /// <summary>
        /// 脱机
        /// </summary>
        Offline
    }
}
