/*
 * Requests a logo by LogoIndex with an alignment; the operation carries only the index, no image
 * bytes.
 */
namespace PrintingService.Abstractions
{
    public class PrintLogoOperation : TextDocumentOperation
    {
        public PrintLogoOperation()
        {
        }

        public PrintLogoOperation(int logoIndex, ContentAlignment alignment)
        {
            LogoIndex = logoIndex;
            Alignment = alignment;
        }

        public int LogoIndex { get; set; }
        public ContentAlignment Alignment { get; set; }
    }
}
