namespace PrintingService.Drivers;

/// <summary>
/// Opens the stream a printer's bytes are written to, by the port type of its settings.
/// </summary>
internal static class PrinterPort
{
    public static Stream Open(PrinterPortSettings settings, IEnumerable<UsbPortInfo> usbPorts) => throw new NotImplementedException();
}
