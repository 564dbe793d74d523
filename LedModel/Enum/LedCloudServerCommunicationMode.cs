/*
 * Transport used for the cloud server link, coded as 0 for TCP and 1 for UDP.
 */
#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedCloudServerCommunicationMode

    /// <summary>
    /// LedCloudServerCommunicationMode
    /// </summary>
    public enum LedCloudServerCommunicationMode
    {
        Tcp = 0x00,
        Udp = 0x01
    }

    #endregion LedCloudServerCommunicationMode
}
