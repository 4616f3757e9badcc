/*
 * Command record with nullable Id, Started and Finished, which stay null until assigned. Status
 * starts as Queued because that is PrinterCommandStatus's zero value, and Object holds a string
 * payload.
 */
using System;

namespace PrintingService;

public class PrinterCommand
{
    public int? Id { get; set; }

    public int PrinterId { get; set; }

    public PrinterCommandType CommandType { get; set; }

    public string? Object { get; set; }

    public string? Description { get; set; }

    public string? User { get; set; }

    public int Error { get; set; }

    public string? ErrorDescription { get; set; }

    public string? ErrorDetails { get; set; }

    public DateTime Queued { get; set; }

    public DateTime? Started { get; set; }

    public DateTime? Finished { get; set; }

    public PrinterCommandStatus Status { get; set; }

    public string? DiscardReason { get; set; }

    public PrinterCommand()
    {

    }
}
