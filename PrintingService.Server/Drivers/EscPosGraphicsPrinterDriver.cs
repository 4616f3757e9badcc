using PrintingService.Documents;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;

namespace PrintingService.Drivers;

internal class EscPosGraphicsPrinterDriver : PrinterDriver
{
    private readonly EscPosGraphicsPrinterSettings settings;

    public EscPosGraphicsPrinterDriver(EscPosGraphicsPrinterSettings settings) => this.settings = settings;

    public override byte[] Print(TextDocument document, TextDocumentStatus status) => throw new NotImplementedException();
}
