/*
 * Requests a divider drawn with DividerChar; the parameterless constructor leaves it as the null
 * character.
 */
namespace PrintingService.Abstractions
{
    public class PrintDividerOperation : TextDocumentOperation
    {
        public PrintDividerOperation()
        {
        }

        public PrintDividerOperation(char dividerChar)
        {
            DividerChar = dividerChar;
        }

        public char DividerChar { get; set; }
    }
}
