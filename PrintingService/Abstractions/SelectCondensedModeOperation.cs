/*
 * A data-free operation that switches output to condensed mode.
 */
namespace PrintingService.Abstractions
{
    public class SelectCondensedModeOperation : TextDocumentOperation
    {
        public SelectCondensedModeOperation()
        {
        }
    }
}
