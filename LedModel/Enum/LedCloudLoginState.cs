/*
 * Cloud login state coded as 0 for Logout, 1 for Login.
 */
#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedCloudLoginState

    public enum LedCloudLoginState
    {
        Logout = 0x00,
        Login = 0x01
    }

    #endregion LedCloudLoginState
}
