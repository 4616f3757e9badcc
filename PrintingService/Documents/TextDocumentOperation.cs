/*
 * Empty base type for every entry in TextDocument.Operations.
 */
namespace PrintingService.Documents;

public class TextDocumentOperation
{
    public TextDocumentOperation()
    {
    }
}
