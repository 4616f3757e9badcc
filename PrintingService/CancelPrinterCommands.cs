/*
 * Carries a printer name plus the IDs of queued commands to cancel.
 */
using System.Collections.Generic;

namespace PrintingService
{
    public class CancelPrinterCommands
    {
        public string PrinterName { get; set; }
        public IEnumerable<int> CommandIds { get; set; }
    }
}
