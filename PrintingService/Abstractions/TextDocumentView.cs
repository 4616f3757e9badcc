/*
 * Pairs a printer command with a text document so both can be handled together.
 */
namespace PrintingService.Abstractions
{
    public class TextDocumentView
    {
        public PrinterCommand Command { get; set; }
        public TextDocument TextDocument { get; set; }
    }
}
