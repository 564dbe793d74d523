#region 命名空间

using System;

#endregion 命名空间

namespace LedModel.Enum
{
    #region LedCardType

    /// <summary>
    /// LedCardType
    /// </summary>
    public enum LedCardType
    {
        /// <summary>
        /// Null is -1, so an unassigned field (0) reads as ZH_A0, not Null; set Null explicitly
        /// when no card is chosen.
        /// </summary>
        Null = -1,
        ZH_A0 = 0,
        ZH_A1 = 1,
        ZH_A2 = 2,
        ZH_A3 = 3,
        ZH_A4 = 4,

        /// <summary>
        /// Codes are sparse with gaps between groups; casting an arbitrary int can give an unnamed
        /// value, which Enum.IsDefined detects.
        /// </summary>
        ZH_UF = 10,
        ZH_Uc = 11,
        ZH_Un = 12,
        ZH_Um = 13,
        ZH_U0 = 14,
        ZH_U1 = 15,
        ZH_U2 = 16,
        /// <summary>
        /// Values here do not follow name order: ZH_U4 is 17 and ZH_U3 is 18.
        /// </summary>
        ZH_U4 = 17,
        ZH_U3 = 18,
        ZH_U5 = 19,
        ZH_U6 = 20,
        ZH_U7 = 21,
        ZH_U8 = 22,

        ZH_E0 = 30,
        ZH_E1 = 31,
        ZH_E2 = 32,
        ZH_E3 = 33,
        ZH_E4 = 34,
        ZH_E5 = 35,
        ZH_E6 = 36,
        ZH_E7 = 37,
        ZH_E8 = 38,

        /// <summary>
        /// 室内主板
        /// </summary>
        ZH_Gm = 50,
        /// <summary>
        /// 室内副板
        /// </summary>
        ZH_G0 = 51,
        /// <summary>
        /// 室内副板
        /// </summary>
        ZH_G1 = 52,
        /// <summary>
        /// 室内副板
        /// </summary>
        ZH_G2 = 53,
        /// <summary>
        /// 室内副板
        /// </summary>
        ZH_G3 = 54,
        /// <summary>
        /// 室内副板
        /// </summary>
        ZH_G4 = 55,
        /// <summary>
        /// 室内副板
        /// </summary>
        ZH_G7 = 56,

        /// <summary>
        /// 室外主板
        /// </summary>
        ZH_Wn = 70,
        /// <summary>
        /// 室外主板
        /// </summary>
        ZH_Wm = 71,
        /// <summary>
        /// 非曲面单色
        /// </summary>
        ZH_W0 = 72,
        ZH_W1 = 73,
        /// <summary>
        /// 非曲面彩色
        /// </summary>
        ZH_W2 = 74,
        ZH_W3 = 75,
        ZH_W4 = 76,
        ZH_W5 = 77,
        ZH_W6 = 78,
        ZH_W7 = 79,
        ZH_Wc = 80,
        ZH_WF = 81,
        ZH_W8 = 82,
        ZH_WT1 = 83,
        ZH_WT2 = 84,
        ZH_WT3 = 85,

        /// <summary>
        /// LED卡P5各产品型号地址
        /// </summary>
        ZH_SmL = 91,
        ZH_S0L = 92,
        ZH_S1L = 93,
        ZH_S2L = 94,


        ZH_PP1 = 100,


        /// <summary>
        /// L codes in the U, E and G groups sit 110 above the base code, e.g. ZH_Un 12 + 110 = 122
        /// and ZH_E3 33 + 110 = 143.
        /// </summary>
        ZH_UnL = 122,

        ZH_U5L = 129,
        ZH_U6L = 130,
        ZH_U7L = 131,

        /// <summary>
        /// E系列卡
        /// </summary>
        ZH_E1L = 141,
        ZH_E3L = 143,
        ZH_E5L = 145,
        ZH_E6L = 146,
        ZH_E7L = 147,
        ZH_E8L = 148,

        ZH_PRJ = 150,

        /// <summary>
        /// 室内主板
        /// </summary>
        ZH_GmL = 160,
        /// <summary>
        /// 非曲面单色 
        /// </summary>
        ZH_G0L = 161,
        /// <summary>
        /// 非曲面单色 16扫 60*60
        /// </summary>
        ZH_G3L = 164,
        ZH_G4L = 165,
        /// <summary>
        /// 双色不带灰度
        /// </summary>
        ZH_G7L = 166,

        /// <summary>
        /// 室外主板
        /// </summary>
        ZH_D0L = 200,
        ZH_D2L = 202,

        ZH_M0L = 210,
        ZH_M2L = 212,

        ZH_YU0 = 220,


        ZH_5U1 = 242,
        ZH_5U2 = 244,
        /// <summary>
        /// 室外双基色 带软件开关机 网口转2口 无电池需要软件RTC
        /// </summary>
        ZH_5U3 = 245,
        ZH_5U4 = 246,
        /// <summary>
        /// 网控卡
        /// </summary>
        ZH_5U8 = 247,
        ZH_5U16 = 249,
        ZH_5U32 = 252,

        /// <summary>
        /// This one is not base plus 110: ZH_5U2L is 254, ten above ZH_5U2.
        /// </summary>
        ZH_5U2L = 254,

        ZH_5G2 = 282,

        /// <summary>
        /// 室内全彩
        /// </summary>
        ZH_5G8 = 285,

        ZH_5W1 = 300,
        /// <summary>
        /// 室外双色 网口443进，网口445出，分辨率不360*138限制
        /// </summary>
        ZH_5W2 = 302,
        /// <summary>
        /// 室外双色 网口443进，网口445出，分辨率不360*98限制
        /// </summary>
        ZH_5W3 = 303,
        /// <summary>
        /// 室外双色 网口443进，网口445出，分辨率不360*128限制
        /// </summary>
        ZH_5W4 = 304,
        ZH_5W8 = 305,
        ZH_5W16 = 307,

        /// <summary>
        /// ZH_5W2L is 311, nine above ZH_5W2.
        /// </summary>
        ZH_5W2L = 311,

        /// <summary>
        /// 半户外卡双基色
        /// </summary>
        ZH_EM1 = 320,

        CK_G01L = 330,
        CK_G02L = 331
    }

    #endregion LedCardType
}
