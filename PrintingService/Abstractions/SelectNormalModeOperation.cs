/*
 * A data-free operation that switches output back to normal mode.
 */
namespace PrintingService.Abstractions
{
    public class SelectNormalModeOperation : TextDocumentOperation
    {
        public SelectNormalModeOperation()
        {
        }
    }
}
