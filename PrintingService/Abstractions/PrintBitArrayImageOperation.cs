/*
 * Carries raw image bytes with explicit Width and Height plus an alignment; there is no
 * parameterless constructor, so all four values must be supplied together.
 */
namespace PrintingService.Abstractions
{
    public class PrintBitArrayImageOperation : TextDocumentOperation
    {
        public PrintBitArrayImageOperation(int width, int height, byte[] image, ContentAlignment alignment)
        { 
            Image = image;
            Alignment = alignment;
            Width = width;
            Height= height;
        }

        public byte[] Image { get; set; }
        public ContentAlignment Alignment { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
