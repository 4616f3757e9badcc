/*
 * A queue entry pairing printer and command ids with the description, user and time the command
 * was queued.
 */
using System;

namespace PrintingService.Abstractions
{
    public class PrinterCommandQueueItem
    {
        public int PrinterId { get; set; }
        public int PrinterCommandId { get; set; }
        public string Description { get; set; }
        public string User { get; set; }

        public DateTime Queued { get; set; }
    }
}
