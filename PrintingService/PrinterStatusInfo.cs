/*
 * Pairs a PrinterStatus with a detail string; the only constructor requires both.
 */
namespace PrintingService;

public class PrinterStatusInfo
{
    public PrinterStatusInfo(PrinterStatus status, string statusDetails)
    {
        Status = status;
        StatusDetails = statusDetails;
    }

    public PrinterStatus Status { get; set; }

    public string StatusDetails { get; set; }
}
