/*
 * Records one command for a printer: its type, a string Object, who queued it, error code and
 * texts, status, discard reason and timestamps. Id is nullable, so a command can exist without an
 * id yet; Started and Finished stay null until a time is assigned.
 */
using System;

namespace PrintingService.Abstractions
{
    public class PrinterCommand
    {
        public int? Id { get; set; }

        public int PrinterId { get; set; }

        public PrinterCommandType CommandType { get; set; }

        public string Object { get; set; }

        public string Description { get; set; }
        public string User { get; set; }
        public int Error { get; set; }
        public string ErrorDescription { get; set; }
        public string ErrorDetails { get; set; }
        public DateTime Queued { get; set; }
        public DateTime? Started { get; set; }
        public DateTime? Finished { get; set; }
        public PrinterCommandStatus Status { get; set; }
        public string DiscardReason { get; set; }
    }
}
