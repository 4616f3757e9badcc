/*
 * Three progress states; PrintingNotStarted is 0, the default.
 */
namespace PrintingService;

public enum TextDocumentState
{
    PrintingNotStarted,
    PrintingStarted,
    PrintingFinished
}
