/*
 * Lists printer states, with Stopped as the default value 0.
 */
namespace PrintingService.Abstractions
{
    public enum PrinterStatus
    {
        Stopped = 0,
        Online = 1,
        OnlineError = 2,
        Offline = 3,
    }
}
