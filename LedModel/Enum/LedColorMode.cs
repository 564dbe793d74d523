#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedColorMode

    /// <summary>
    /// Values start at 1, so default(LedColorMode) is 0, which names no member; always set a value.
    /// Each name gives the channel order, 0x04 to 0x09 covering all six RGB orders.
    /// </summary>
    public enum LedColorMode
    {
        /// <summary>
        /// R
        /// </summary>
        R = 0x01,
        /// <summary>
        /// R G
        /// </summary>
        RG = 0x02,
        /// <summary>
        /// G R
        /// </summary>
        GR = 0x03,
        /// <summary>
        /// R G B
        /// </summary>
        RGB = 0x04,
        /// <summary>
        /// R B G
        /// </summary>
        RBG = 0x05,
        /// <summary>
        /// G R B
        /// </summary>
        GRB = 0x06,
        /// <summary>
        /// G B R
        /// </summary>
        GBR = 0x07,
        /// <summary>
        /// B R G
        /// </summary>
        BRG = 0x08,
        /// <summary>
        /// B G R
        /// </summary>
        BGR = 0x09
    }

    #endregion LedColorMode
}
