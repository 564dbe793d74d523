/*
 * Whether the cloud server is reached by IP (0) or domain (1).
 */
#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedCloudServerAccessMode

    public enum LedCloudServerAccessMode
    {
        Ip = 0x00,
        Domain = 0x01
    }

    #endregion LedCloudServerAccessMode
}
