namespace PrintingService.Documents;

public class PrintRectangleOperation : TextDocumentOperation
{
    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="PrintRectangleOperation"/> class.
    /// </summary>
    public PrintRectangleOperation(double widthMm, double heightMm, int borderSize)
    {
        WidthMm = widthMm;
        HeightMm = heightMm;
        BorderSize = borderSize;
    }

    /// <summary>
    /// These are get-only and set once by the constructor, unlike the other operations. Width and
    /// height are in millimetres.
    /// </summary>
    public double WidthMm { get; }
    public double HeightMm { get; }
    public int BorderSize { get; }
}
