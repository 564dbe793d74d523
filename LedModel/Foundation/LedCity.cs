/*
 * A district that also owns a list of child districts. Copy replaces the children with fresh
 * LedDistrict copies, so the two cities share no child objects. Dispose clears the base fields,
 * disposes each child and drops the list.
 */
using System;
using System.Collections.Generic;

namespace LedModel.Foundation
{
    [Serializable]
    public class LedCity : LedDistrict
    {
        #region 构造
        public LedCity()
        {
            this.Districts = new List<LedDistrict>();
        }
        #endregion
        #region 属性
        public IList<LedDistrict> Districts { get; set; }
        #endregion
        #region 方法
        public override void Copy(LedDistrict district)
        {
            // Only an exact LedCity is accepted. A null value, a plain LedDistrict or any subclass
            // is ignored, leaving this object unchanged.
            if ((district == null) || (district.GetType() != typeof(LedCity)))
            {
                return;
            }
            base.Copy(district);
            LedCity sourceCity = (LedCity)district;
            if (this.Districts == null)
            {
                this.Districts = new List<LedDistrict>();
            }
            this.Districts.Clear();
            if (sourceCity.Districts != null)
            {
                for (int i = 0; i < sourceCity.Districts.Count; i++)
                {
                    // Each child is copied into a plain LedDistrict, so a child that is itself a
                    // LedCity keeps only its ID and Name.
                    LedDistrict item = new LedDistrict();
                    item.Copy(sourceCity.Districts[i]);
                    this.Districts.Add(item);
                }
            }
        }
        public override void Dispose()
        {
            base.Dispose();
            if (this.Districts != null)
            {
                for (int i = 0; i < this.Districts.Count; i++)
                {
                    // This throws if the list holds a null entry.
                    this.Districts[i].Dispose();
                    this.Districts[i] = null;
                }
                this.Districts.Clear();
                this.Districts = null;
            }
        }
        #endregion
    }
}
