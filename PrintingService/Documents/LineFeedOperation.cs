namespace PrintingService.Documents;

public class LineFeedOperation : TextDocumentOperation
{
    /// <summary>
    /// The parameterless form feeds one line, not zero, and LineCount is not range-checked.
    /// </summary>
    public LineFeedOperation() : this(1) { }

    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="LineFeedOperation"/> class.
    /// </summary>
    /// <param name="lineCount">Amount of lines to feed</param>
    public LineFeedOperation(int lineCount) => LineCount = lineCount;

    public int LineCount { get; set; }
}
