/*
 * Lists the printing stages of a text document, from not started through finished.
 */
namespace PrintingService.Abstractions
{
    public enum TextDocumentState
    {
        PrintingNotStarted,
        PrintingStarted,
        PrintingFinished
    }
}
