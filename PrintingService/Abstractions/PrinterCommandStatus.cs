/*
 * Lists the command lifecycle states; Queued is 0, so it is the default value.
 */
namespace PrintingService.Abstractions
{
    public enum PrinterCommandStatus
    {
        Queued = 0,
        Executing = 1,
        Executed = 2,
        Canceled = 3,
        Discarded = 4,
        Skipped = 5
    }
}
