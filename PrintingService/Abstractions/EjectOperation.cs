/*
 * A data-free operation that marks an eject step among a document's operations.
 */
namespace PrintingService.Abstractions
{
    public class EjectOperation : TextDocumentOperation
    {
        public EjectOperation()
        {
        }
    }
}
