/*
 * Requests a pause of DelayMillis milliseconds among a document's operations; the parameterless
 * constructor leaves the delay at zero.
 */
namespace PrintingService.Abstractions
{
    public class DelayOperation : TextDocumentOperation
    {
        public DelayOperation()
        {
        }

        public DelayOperation(int delayMillis) : this()
        {
            DelayMillis = delayMillis;
        }

        public int DelayMillis { get; set; }
    }
}
