using System;
using System.Drawing;
using LedModel.Enum;

namespace LedModel.Foundation
{
    /// <summary>
    /// LED素材数据模型。
    /// </summary>
    [Serializable]
    public class LedMaterial
    {
        /// <summary>
        /// 实例化<see cref="LedMaterial"/>。
        /// </summary>
        public LedMaterial()
        {
            // A new material has an empty name and type Null.
            Name = string.Empty;
            Type = LedMaterialType.Null;
            // Default source size is 32×32 until the caller sets real dimensions.
            SourceWidth = 32;
            SourceHeight = 32;
            // File data and preview start null, so readers must check before use.
            MaterialFileData = null;
            MaterialPreview = null;
        }

        /// <summary>
        /// 获取或设置素材名。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置文件数据。
        /// </summary>
        public byte[] MaterialFileData { get; set; }

        /// <summary>
        /// 获取或设置缩略图。
        /// </summary>
        public Image MaterialPreview { get; set; }

        /// <summary>
        /// 获取或设置素材种类。
        /// </summary>
        public LedMaterialType Type { get; set; }

        /// <summary>
        /// 获取或设置源宽度。
        /// </summary>
        public int SourceWidth { get; set; }

        /// <summary>
        /// 获取或设置源高度。
        /// </summary>
        public int SourceHeight { get; set; }
    }
}
