/*
 * Lists the serial flow-control choices, each with a display label in its Description attribute.
 */
using System.ComponentModel;

namespace PrintingService.Abstractions
{
    public enum ComPortHandshake
    {
        [Description("XOn/XOff")]
        XonXoff = 1,

        [Description("DTR/DSR")]
        DtrDsr = 2,
    }
}
