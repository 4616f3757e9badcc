/*
 * Advances the paper by LineCount lines; the parameterless constructor chains to one line, not
 * zero.
 */
namespace PrintingService.Abstractions
{
    public class LineFeedOperation : TextDocumentOperation
    {
        public LineFeedOperation() : this(1)
        {
        }

        public LineFeedOperation(int lineCount)
        {
            LineCount = lineCount;
        }

        public int LineCount { get; set; }
    }
}
