/*
 * Pairs a command with its text document; both start null.
 */
using PrintingService.Documents;

namespace PrintingService;

public class TextDocumentView
{
    public PrinterCommand? Command { get; set; }

    public TextDocument? TextDocument { get; set; }

    public TextDocumentView()
    {
    }
}
