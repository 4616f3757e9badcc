using PrintingService.Documents;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using PrintingService.Drivers.EscPosPrinter.Abstractions;

namespace PrintingService.Drivers;

/// <summary>
/// Renders a text document into the byte stream of one printer type, counting lines and operations in the status.
/// </summary>
internal abstract class PrinterDriver
{
    public abstract byte[] Print(TextDocument document, TextDocumentStatus status);

    public static PrinterDriver Create(PrinterSettings? settings) => settings switch
    {
        EscPosPrinterSettings escPos => new EscPosPrinterDriver(escPos),
        EscPosGraphicsPrinterSettings graphics => new EscPosGraphicsPrinterDriver(graphics),
        _ => throw new PrinterDriverException("No driver for printer type " + settings?.PrinterType)
    };
}
