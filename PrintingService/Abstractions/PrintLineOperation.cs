/*
 * Prints one line laid out by the document's line format at FormatIndex and filled from
 * CellValues; the single-string constructor wraps that value in a one-element array.
 */
namespace PrintingService.Abstractions
{
    public class PrintLineOperation : TextDocumentOperation
    {
        public PrintLineOperation()
        {
        }

        public PrintLineOperation(int formatIndex, string cellValue)
            : this(formatIndex, new[] { cellValue })
        {
        }

        public PrintLineOperation(int formatIndex, string[] cellValues)
        {
            FormatIndex = formatIndex;
            CellValues = cellValues;
        }

        /// <summary>
        /// Index into TextDocument.LineFormats, as returned by AddLineFormat or found by
        /// TextDocumentBuilder.Line.
        /// </summary>
        public int FormatIndex { get; set; }
        public string[] CellValues { get; set; }
    }
}
