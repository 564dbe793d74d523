/*
 * Lunar-hour element whose only behaviour is GetDataType, which keeps DataType's last decimal
 * digit and adds 10.
 */
using LedModel.Foundation;
using LedModel.Enum;
using LedModel.Const;

namespace LedModel.Element.Lunar
{
    public class LedLunarHour : LedElement
    {
        protected override byte GetDataType()
        {
            return (byte)((int)DataType % 10 + 10);
        }

        public LedLunarHour()
            : base()
        {
        }
    }
}
