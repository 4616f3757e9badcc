/*
 * Carries bitmap image bytes and an alignment; its only constructor requires both, and no separate
 * width or height is stored.
 */
namespace PrintingService.Abstractions
{
    public class PrintBitmapImageOperation : TextDocumentOperation
    {
        public PrintBitmapImageOperation(byte[] bitmapImage, ContentAlignment alignment)
        { 
            BitmapImage = bitmapImage;
            Alignment = alignment;
        }

        public byte[] BitmapImage { get; set; }
        public ContentAlignment Alignment { get; set; }
    }
}
