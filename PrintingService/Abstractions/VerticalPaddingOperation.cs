/*
 * Requests vertical padding given as an integer Padding amount; the parameterless constructor
 * leaves it zero.
 */
namespace PrintingService.Abstractions
{
    public class VerticalPaddingOperation : TextDocumentOperation
    {
        public VerticalPaddingOperation()
        {
        }

        public VerticalPaddingOperation(int padding)
        {
            Padding = padding;
        }

        public int Padding { get; set; }
    }
}
