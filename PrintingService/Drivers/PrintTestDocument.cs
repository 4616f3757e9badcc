/*
 * Names a printer and the kind of test document to print.
 */
using PrintingService.Abstractions;

namespace PrintingService.Drivers
{
    public class PrintTestDocument
    {
        public string PrinterName { get; set; }
        public TestDocumentKind DocumentKind { get; set; }
    }
}
