/*
 * Summary row for a queued command: printer and command ids, description, user and queue time.
 */
using System;

namespace PrintingService;

public class PrinterCommandQueueItem
{
    public int PrinterId { get; set; }

    public int PrinterCommandId { get; set; }

    public string? Description { get; set; }

    public string? User { get; set; }

    public DateTime Queued { get; set; }

    public PrinterCommandQueueItem()
    {
    }
}
