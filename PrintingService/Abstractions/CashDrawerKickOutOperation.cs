/*
 * A data-free operation that marks a cash drawer kick-out step among a document's operations.
 */
namespace PrintingService.Abstractions
{
    public class CashDrawerKickOutOperation : TextDocumentOperation
    {
        public CashDrawerKickOutOperation()
        {
        }
    }
}
