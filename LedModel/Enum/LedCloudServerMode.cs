/*
 * Cloud server switch: 0 means Disabled, 1 means Enabled.
 */
#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedCloudServer

    public enum LedCloudServerMode
    {
        Disabled = 0x00,
        Enabled = 0x01
    }

    #endregion LedCloudServer
}
