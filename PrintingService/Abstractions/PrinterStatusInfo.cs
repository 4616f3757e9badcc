/*
 * Bundles a status, detail text and an optional queue size; QueueSize is get-only and set by the
 * constructor, while Status and StatusDetails stay writable.
 */
namespace PrintingService.Abstractions
{
    public class PrinterStatusInfo
    {
        public PrinterStatusInfo(PrinterStatus status, string statusDetails, int? queueSize)
        {
            Status = status;
            StatusDetails = statusDetails;
            QueueSize = queueSize;
        }

        public PrinterStatus Status { get; set; }

        public string StatusDetails { get; set; }

        public int? QueueSize { get; }
    }
}
