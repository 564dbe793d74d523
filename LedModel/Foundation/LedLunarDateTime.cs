namespace LedModel.Foundation
{
    /// <summary>
    /// 农历日期数据模型。
    /// </summary>
    public class LedLunarDateTime
    {
        /// <summary>
        /// 实例化<see cref="LedLunarDateTime"/>。
        /// </summary>
        public LedLunarDateTime()
        {
            // These values are returned by Parse whenever the text does not split into exactly
            // three parts.
            Year = 1901;
            Month = 1;
            Day = 1;
        }

        /// <summary>
        /// 获取或设置年份。
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 获取或设置月份。
        /// </summary>
        public int Month { get; set; }

        /// <summary>
        /// 获取或设置日。
        /// </summary>
        public int Day { get; set; }

        /// <summary>
        /// 把字符串转成<see cref="LedLunarDateTime"/>。
        /// </summary>
        /// <param name="s">字符串。</param>
        /// <returns>返回<see cref="LedLunarDateTime"/>实例。</returns>
        public static LedLunarDateTime Parse(string s)
        {
            LedLunarDateTime model = new LedLunarDateTime();
            // Expects "year-month-day" separated by '-'. A null string throws.
            string[] parts = s.Split(new char[] { '-' });
            if (parts.Length == 3)
            {
                // Non-numeric parts make int.Parse throw. It does not fall back to the defaults.
                model.Year = int.Parse(parts[0]);
                model.Month = int.Parse(parts[1]);
                model.Day = int.Parse(parts[2]);
            }
            return model;
        }
    }
}
