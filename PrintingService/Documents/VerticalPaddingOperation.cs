namespace PrintingService.Documents;

public class VerticalPaddingOperation : TextDocumentOperation
{
    public VerticalPaddingOperation() { }

    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="VerticalPaddingOperation"/> class.
    /// </summary>
    /// <param name="padding">Padding size in millimeters</param>
    public VerticalPaddingOperation(int padding) => Padding = padding;

    /// <summary>
    /// Held in millimetres per the constructor parameter, and left at zero by the parameterless
    /// constructor.
    /// </summary>
    public int Padding { get; set; }
}
