namespace PrintingService.Documents;

public class PrintLogoOperation : TextDocumentOperation
{
    public PrintLogoOperation() { }

    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="PrintLogoOperation"/> class.
    /// </summary>
    public PrintLogoOperation(int logoIndex) => LogoIndex = logoIndex;

    /// <summary>
    /// Index of a logo, which nothing here range-checks.
    /// </summary>
    public int LogoIndex { get; set; }
}
