/*
 * Counter element that adds nothing beyond the LedElement base constructor.
 */
using LedModel.Foundation;
using LedModel.Enum;
using LedModel.Const;

namespace LedModel.Element.Counter
{
    /// <summary>
    /// 倒计时
    /// </summary>
    public class LedECounter : LedElement
    {
        public LedECounter() : base() { }
    }
}
