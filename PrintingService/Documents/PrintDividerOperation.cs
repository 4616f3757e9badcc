namespace PrintingService.Documents;

/// <summary>
/// The parameterless constructor leaves DividerChar as the null character.
/// </summary>
public class PrintDividerOperation : TextDocumentOperation
{
    public PrintDividerOperation() { }

    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="PrintDividerOperation"/> class.
    /// </summary>
    public PrintDividerOperation(char dividerChar) => DividerChar = dividerChar;

    public char DividerChar { get; set; }
}
