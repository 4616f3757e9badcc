using PrintingService.Documents;
using PrintingService.Drivers.EscPosPrinter.Abstractions;

namespace PrintingService.Drivers;

internal class EscPosPrinterDriver : PrinterDriver
{
    private readonly EscPosPrinterSettings settings;

    public EscPosPrinterDriver(EscPosPrinterSettings settings) => this.settings = settings;

    public override byte[] Print(TextDocument document, TextDocumentStatus status) => throw new NotImplementedException();
}
