/*
 * Bit flags for log destinations. Default is File plus ListBox, which is 0x03, and All sets every
 * non-sign bit, so it includes each option.
 */
using System;

namespace GartaZa
{
    [Flags]
    public enum LogOption
    {
        None = 0x00,
        File = 0x01,
        ListBox = 0x02,
        MessageBox = 0x04,
        Default = File | ListBox,
        Sample = 0x08,
        All = 0x7fffffff,
    }
}
