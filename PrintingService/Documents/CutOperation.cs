namespace PrintingService.Documents;

public class CutOperation : TextDocumentOperation
{
    public CutOperation() { }

    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="CutOperation"/> class.
    /// </summary>
    /// <param name="fullCut">true if cut should be full, false otherwise.</param>
    public CutOperation(bool fullCut) => FullCut = fullCut;

    /// <summary>
    /// Defaults to false, so the parameterless constructor gives a non-full cut.
    /// </summary>
    public bool FullCut { get; set; }
}
