/*
 * Switch with values 0 and 1 for the authority password mode.
 */
#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedAuthorityPasswordMode

    public enum LedAuthorityPasswordMode
    {
        Disabled = 0x00,
        Enabled = 0x01
    }

    #endregion LedAuthorityPasswordMode
}
