/*
 * Tracks a document's progress by id: its state plus counts of lines printed and operations
 * executed.
 */
namespace PrintingService.Abstractions
{
    public class TextDocumentStatus
    {
        public int Id { get; set; }
        public TextDocumentState State { get; set; }
        public int LinesPrinted { get; set; }
        public int OperationsExecuted { get; set; }
    }
}
