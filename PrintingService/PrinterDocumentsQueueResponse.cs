/*
 * Lists printer command queue items together with a separately set total count.
 */
using System.Collections.Generic;

namespace PrintingService
{
    public class PrinterDocumentsQueueResponse
    {
        public IEnumerable<PrinterCommandQueueItem> Items { get; set; }
        public int TotalCount { get; set; }
    }
}
