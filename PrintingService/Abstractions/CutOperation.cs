/*
 * Requests a paper cut; FullCut selects a full cut, and the parameterless constructor leaves it
 * false.
 */
namespace PrintingService.Abstractions
{
    public class CutOperation : TextDocumentOperation
    {
        public CutOperation()
        {
        }

        public CutOperation(bool fullCut)
        {
            FullCut = fullCut;
        }

        public bool FullCut { get; set; }
    }
}
