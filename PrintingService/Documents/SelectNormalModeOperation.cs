/*
 * Empty operation; as with the condensed variant, its type is its whole content.
 */
namespace PrintingService.Documents;

public class SelectNormalModeOperation : TextDocumentOperation
{
    public SelectNormalModeOperation()
    {
    }
}
