/*
 * Four printer states; Stopped is 0 and therefore the default value.
 */
namespace PrintingService;

public enum PrinterStatus
{
    Stopped,
    Online,
    OnlineError,
    Offline
}
