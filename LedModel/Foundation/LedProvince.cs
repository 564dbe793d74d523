/*
 * Represents a province-level district that owns a list of cities. Copy lets the base class copy
 * the shared fields, then fills this list with new LedCity objects copied from the source. Dispose
 * disposes every city and then drops the list.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace LedModel.Foundation
{
    /// <summary>
    /// 省/直辖市。
    /// </summary>
    [Serializable]
    public class LedProvince : LedDistrict
    {
        /// <summary>
        /// 实例化<see cref="LedProvince"/>。
        /// </summary>
        public LedProvince()
        {
            Cities = new List<LedCity>();
        }

        /// <summary>
        /// 获取或设置城市。
        /// </summary>
        public IList<LedCity> Cities { get; set; }

        /// <summary>
        /// 从另一个对象复制数据。
        /// </summary>
        /// <param name="district">要复制的对象。</param>
        public override void Copy(LedDistrict district)
        {
            // Anything other than an exact LedProvince, including a subclass, is ignored and
            // leaves this instance unchanged.
            if (district == null || district.GetType() != typeof(LedProvince))
            {
                return;
            }

            // 先复制父类的内容。
            base.Copy(district);

            // Model类型转换。
            LedProvince model = (LedProvince)district;

            // 复制城市列表。
            if (Cities == null)
            {
                // Dispose sets the list to null, so it is recreated here before clearing.
                Cities = new List<LedCity>();
            }
            Cities.Clear();
            if (model.Cities != null)
            {
                for (int i = 0; i < model.Cities.Count; i++)
                {
                    // Each city is copied into a new object rather than shared, so the two
                    // provinces hold separate LedCity instances.
                    LedCity model_new = new LedCity();
                    model_new.Copy(model.Cities[i]);
                    Cities.Add(model_new);
                }
            }
        }

        /// <summary>
        /// 注销，释放托管资源。
        /// </summary>
        public override void Dispose()
        {
            // Base.
            base.Dispose();

            // 清除子节点。
            if (Cities != null)
            {
                for (int i = 0; i < Cities.Count; i++)
                {
                    Cities[i].Dispose();
                    // Slots are nulled before Clear. After Dispose, Cities is null, which Copy
                    // handles by creating a new list.
                    Cities[i] = null;
                }
                Cities.Clear();
                Cities = null;
            }
        }
    }
}
