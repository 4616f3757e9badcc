/*
 * Progress record: a state plus counts of printed lines and executed operations.
 */
namespace PrintingService;

public class TextDocumentStatus
{
    public int Id { get; set; }

    public TextDocumentState State { get; set; }

    public int LinesPrinted { get; set; }

    public int OperationsExecuted { get; set; }
}
