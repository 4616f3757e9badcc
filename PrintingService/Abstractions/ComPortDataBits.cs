/*
 * Lists the serial data-bit counts; each value equals its count, with that count as display text.
 */
using System.ComponentModel;

namespace PrintingService.Abstractions
{
    public enum ComPortDataBits
    {
        [Description("7")]
        DATA_BITS_7 = 7,

        [Description("8")]
        DATA_BITS_8 = 8,
    }
}
