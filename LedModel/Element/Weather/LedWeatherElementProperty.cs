/*
 * Plain holder pairing a foreground color with an enabled flag.
 */
using System.Drawing;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 天气元素基本属性类
    /// </summary>
    public class LedWeatherElementProperty
    {
        public Color ForeColor { get; set; }
        public bool Enabled { get; set; }
    }
}
