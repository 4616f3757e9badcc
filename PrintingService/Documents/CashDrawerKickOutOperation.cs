/*
 * Holds no data, so only its type distinguishes it among TextDocumentOperation entries.
 */
namespace PrintingService.Documents;

public class CashDrawerKickOutOperation : TextDocumentOperation
{
    public CashDrawerKickOutOperation()
    {
    }
}
