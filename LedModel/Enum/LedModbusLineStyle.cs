/*
 * Two Modbus line styles: single line (0) and multiline (1).
 */
using System;

namespace LedModel.Enum
{
    public enum LedModbusLineStyle
    {
        Singleline = 0,
        Multiline = 1
    };
}
