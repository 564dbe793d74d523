/*
 * Holds an animation effect's name and kerning, and converts them to and from an
 * AnimationEffectsSetting XML fragment. The constructor's defaults stay in place for any element
 * ParseXml does not find. Copy takes both values from another instance, and Dispose clears only
 * the name.
 */
using System.Text;
using System.Xml;

namespace LedModel.Foundation
{
    public class LedAnimationEffectsSetting
    {
        /// <summary>
        /// These defaults persist through ParseXml when Name or Kerning elements are absent.
        /// </summary>
        public LedAnimationEffectsSetting()
        {
            this.Name = "OverlapEmergence";
            this.Kerning = 0;
        }
        /// <summary>
        /// 动画名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 动画字距
        /// </summary>
        public int Kerning { get; set; }
        /// <summary>
        /// 实例复制
        /// </summary>
        /// <param name="animationEffectsSetting">动画设置</param>
        public void Copy(LedAnimationEffectsSetting animationEffectsSetting)
        {
            this.Name = animationEffectsSetting.Name;
            this.Kerning = animationEffectsSetting.Kerning;
        }
        /// <summary>
        /// 类对象释放
        /// </summary>
        public void Dispose()
        {
            // Only Name is cleared; Kerning keeps its current value.
            if (this.Name != null)
            {
                this.Name = null;
            }
        }
        /// <summary>
        /// 获取对象的XML数据字符串
        /// </summary>
        /// <returns>动画设置的XML数据字符串</returns>
        public string ToXml()
        {
            StringBuilder s = new StringBuilder();
            s.AppendLine("<AnimationEffectsSetting>");
            // Name is inserted as is, with no escaping step, and Kerning becomes its decimal text,
            // so 5 yields "<Kerning>5</Kerning>".
            s.AppendLine("<Name>" + this.Name + "</Name>");
            s.AppendLine("<Kerning>" + this.Kerning + "</Kerning>");
            s.AppendLine("</AnimationEffectsSetting>");
            return s.ToString();
        }
        /// <summary>
        /// 解析XML字符串
        /// </summary>
        /// <param name="node">XML节点</param>
        /// <returns>动画设置对象</returns>
        public static LedAnimationEffectsSetting ParseXml(XmlNode node)
        {
            // Starting from a default instance means an empty node returns Name "OverlapEmergence"
            // and Kerning 0.
            LedAnimationEffectsSetting animationEffectsSetting = new LedAnimationEffectsSetting();
            XmlNode child = node.FirstChild;
            if (child != null)
            {
                do
                {
                    string key = child.Name;
                    string value = child.InnerText;
                    switch (key)
                    {
                        case "Name":
                            animationEffectsSetting.Name = value;
                            break;
                        case "Kerning":
                            // int.Parse throws FormatException for non-integer text such as "abc"
                            // and OverflowException outside the Int32 range, stopping the whole
                            // parse.
                            animationEffectsSetting.Kerning = int.Parse(value);
                            break;
                    }
                    child = child.NextSibling;
                } while (child != null);
            }

            return animationEffectsSetting;
        }
    }
}
