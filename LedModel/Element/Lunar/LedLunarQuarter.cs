/*
 * Supplies a lunar-season element that only changes how its data-type code is encoded. The
 * constructor sets nothing, so DataType and PageCount keep the base class values.
 */
using System;
using LedModel.Const;
using LedModel.Enum;

namespace LedModel.Element.Lunar
{
    /// <summary>
    /// 农历季节
    /// </summary>
    [Serializable]
    public class LedLunarQuarter : Foundation.LedElement
    {
        /// <summary>
        /// 获取数据类型的编码
        /// </summary>
        /// <returns>数据类型编码</returns>
        protected override byte GetDataType()
        {
            // Keeps the last decimal digit of the DataType value and adds 10. A value of 23 gives
            // 3 + 10 = 13. Because the remainder lies between -9 and 9, the result always fits in
            // a byte.
            return System.Convert.ToByte((int)DataType % 10 + 10);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LedLunarQuarter()
        {

        }
    }
}
