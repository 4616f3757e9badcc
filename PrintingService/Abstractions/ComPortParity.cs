/*
 * Lists the serial parity choices, each with a display label in its Description attribute.
 */
using System.ComponentModel;

namespace PrintingService.Abstractions
{
    public enum ComPortParity
    {
        [Description("ODD")]
        ODD = 1,

        [Description("EVEN")]
        EVEN = 2,
    }
}
