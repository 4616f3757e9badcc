namespace PrintingService.Documents;

public class PrintLineOperation : TextDocumentOperation
{
    public PrintLineOperation() { }

    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="PrintLineOperation"/> class.
    /// </summary>
    public PrintLineOperation(int formatIndex, string cellValue) : this(formatIndex, new string[] { cellValue }) { }

    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="PrintLineOperation"/> class.
    /// </summary>
    public PrintLineOperation(int formatIndex, string?[]? cellValues)
    {
        FormatIndex = formatIndex;
        CellValues = cellValues;
    }

    /// <summary>
    /// Indexes into TextDocument.LineFormats. The single-value constructor wraps its value in a
    /// one-element array, and CellValues itself may be null.
    /// </summary>
    public int FormatIndex { get; set; }

    public string?[]? CellValues { get; set; }
}
