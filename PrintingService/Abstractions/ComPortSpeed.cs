/*
 * Lists the supported baud rates, where each member's numeric value is the rate itself, so a cast
 * to int gives bits per second (BAUD_RATE_9600 casts to 9600), and each Description holds the same
 * number as text.
 */
using System.ComponentModel;

namespace PrintingService.Abstractions
{
    public enum ComPortSpeed
    {
        [Description("2400")]
        BAUD_RATE_2400 = 2400,
        [Description("4800")]
        BAUD_RATE_4800 = 4800,
        [Description("9600")]
        BAUD_RATE_9600 = 9600,
        [Description("19200")]
        BAUD_RATE_19200 = 19200,
        [Description("38400")]
        BAUD_RATE_38400 = 38400,
        [Description("57600")]
        BAUD_RATE_57600 = 57600,
        [Description("115200")]
        BAUD_RATE_115200 = 115200,
    }
}
