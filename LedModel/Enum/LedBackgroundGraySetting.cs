/*
 * Background gray setting with codes 0 to 2: None, NoGray and Gray.
 */
#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedBackgroundGraySetting

    /// <summary>
    /// LedBackgroundGraySetting
    /// </summary>
    public enum LedBackgroundGraySetting
    {
        None = 0x00,
        NoGray = 0x01,
        Gray = 0x02
    }

    #endregion LedBackgroundGraySetting
}
