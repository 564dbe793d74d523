/*
 * Codes 0 to 3 for background layout: Center, Fill, Stretch and AutoSize, in that order.
 */
#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedBackgroundLayout

    /// <summary>
    /// LedBackgroundLayout
    /// </summary>
    public enum LedBackgroundLayout
    {
        Center = 0x00,
        Fill=0x01,
        Stretch = 0x02,
        AutoSize = 0x03
    }

    #endregion LedBackgroundLayout
}
