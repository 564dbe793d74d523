/*
 * A serialisable ID-and-name pair. Copy takes both values from another district and ignores null,
 * and Dispose clears both to null.
 */
using System;

namespace LedModel.Foundation
{
    [Serializable]
    public class LedDistrict
    {
        public LedDistrict()
        {
            this.ID = string.Empty;
            this.Name = string.Empty;
        }
        #region 属性
        public string ID { get; set; }
        public string Name { get; set; }
        #endregion
        #region 方法
        /// <summary>
        /// Copy is virtual so LedCity can add its child list. Copying from a LedCity into a plain
        /// LedDistrict takes only ID and Name.
        /// </summary>
        public virtual void Copy(LedDistrict district)
        {
            if (district == null)
            {
                return;
            }
            this.ID = district.ID;
            this.Name = district.Name;
        }
        public virtual void Dispose()
        {
            if (this.ID != null)
            {
                this.ID = null;
            }
            if (this.Name != null)
            {
                this.Name = null;
            }
        }
        #endregion
    }
}
