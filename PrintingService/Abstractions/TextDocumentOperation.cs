/*
 * Base type for document steps; it carries no data, so each subclass defines its own fields.
 */
namespace PrintingService.Abstractions
{
    public class TextDocumentOperation
    {
        public TextDocumentOperation()
        {
        }
    }
}
