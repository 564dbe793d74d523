using System;

namespace LedService.Enum
{
    /// <summary>
    /// 操作返回状态码
    /// </summary>
    public enum CodeKey
    {
        /// <summary>
        /// 失败
        /// </summary>
        Error = 0x00,

        /// <summary>
        /// 成功
        /// </summary>
        OK = 0x01,
    }
}
