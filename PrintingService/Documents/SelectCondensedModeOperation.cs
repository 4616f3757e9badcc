/*
 * Empty operation identified only by its type in a document's operation list.
 */
namespace PrintingService.Documents;

public class SelectCondensedModeOperation : TextDocumentOperation
{
    public SelectCondensedModeOperation()
    {
    }
}
