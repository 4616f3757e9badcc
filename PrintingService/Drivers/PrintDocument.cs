/*
 * Pairs a target printer name with the text document to print.
 */
using PrintingService.Documents;

namespace PrintingService.Drivers
{
    public class PrintDocument
    {
        public string PrinterName { get; set; }
        public TextDocument Document { get; set; }
    }
}
