/*
 * Six command states; Queued is 0, so it is the default.
 */
namespace PrintingService;

public enum PrinterCommandStatus
{
    Queued,
    Executing,
    Executed,
    Canceled,
    Discarded,
    Skipped,
}
