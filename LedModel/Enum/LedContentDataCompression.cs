/*
 * Content data compression choice: 0 for none, or mode 1 or 2.
 */
#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedContentDataCompression

    public enum LedContentDataCompression
    {
        None = 0x00,
        Mode1 = 0x01,
        Mode2 = 0x02
    }

    #endregion LedContentDataCompression
}
