/*
 * Serial port enums and settings. The speed and data-bit enums carry their real numbers as values,
 * e.g. 9600 or 8, and each enum member's Description holds its display text.
 */
using System.ComponentModel;

namespace PrintingService.Drivers;

public enum ComPortSpeed
{
    [Description("2400")]   BAUD_RATE_2400 = 2400,
    [Description("4800")]   BAUD_RATE_4800 = 4800,
    [Description("9600")]   BAUD_RATE_9600 = 9600,
    [Description("19200")]  BAUD_RATE_19200 = 19200,
    [Description("38400")]  BAUD_RATE_38400 = 38400,
    [Description("57600")]  BAUD_RATE_57600 = 57600,
    [Description("115200")] BAUD_RATE_115200 = 115200
}

/// <summary>
/// XonXoff is 1 and DtrDsr is 2; declaration order does not set these numbers.
/// </summary>
public enum ComPortHandshake
{
    [Description("DTR/DSR")] DtrDsr = 2,
    [Description("XOn/XOff")] XonXoff = 1
}

public enum ComPortParity
{
    [Description("ODD")] ODD = 1,
    [Description("EVEN")] EVEN = 2
}

public enum ComPortDataBits
{
    [Description("7")] DATA_BITS_7 = 7,
    [Description("8")] DATA_BITS_8 = 8
}

public class ComPortSettings
{
    public string? Name { get; set; }

    public ComPortSpeed BaudRate { get; set; }

    public ComPortDataBits DataBits { get; set; }

    public ComPortHandshake Handshake { get; set; }

    public ComPortParity Parity { get; set; }

    /// <summary>
    /// Stored apart from Parity, so a Parity value is kept even while this flag is false.
    /// </summary>
    public bool CheckParity { get; set; }
}
