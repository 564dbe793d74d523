using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

using LedModel.Foundation;
using LedModel.Const;
using LedModel.Enum;

namespace LedModel.Element.Temperature
{
    /// <summary>
    /// 温度元素
    /// </summary>
    public class LedETemperature : LedElement
    {
        /// <summary>
        /// 构造
        /// </summary>
        public LedETemperature()
        {
        }
    }
}
