/*
 * A serialisable holder for one effect: its type, name, two System.Drawing images, a raw byte
 * array and a property string. It starts with type Null, empty text and no images or data.
 */
using System;
using System.Drawing;
using LedModel.Enum;

namespace LedModel.Foundation
{
    [Serializable]
    public class LedEffects
    {
        #region 构造
        public LedEffects()
        {
            this.Type = LedEffectsType.Null;
            this.Name = string.Empty;
            this.GIF = null;
            this.Preview = null;
            this.OriginalData = null;
            this.PropertyXml = string.Empty;
        }
        #endregion
        #region 属性
        public LedEffectsType Type { get; set; }
        public string Name { get; set; }
        public Image GIF { get; set; }
        public Image Preview { get; set; }
        public byte[] OriginalData { get; set; }
        public string PropertyXml { get; set; }
        #endregion
    }
}
