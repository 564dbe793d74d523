#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedButtonFunctionType

    /// <summary>
    /// LedButtonFunctionType
    /// </summary>
    public enum LedButtonFunctionType
    {
        /// <summary>
        /// 播放测试
        /// </summary>
        Test = 0x00,
        /// <summary>
        /// 播放节目
        /// </summary>
        PlayItem = 0x01,
        /// <summary>
        /// 按级播放
        /// </summary>
        PlayItemByLevel = 0x02
    }

    #endregion LedButtonFunctionType
}
