/*
 * Describes a barcode to print: the text to encode, width and height in millimetres, and the
 * symbology. The parameterless constructor leaves Text null, both sizes zero and Format at 0, a
 * value no BarcodeFormat member has.
 */
namespace PrintingService.Abstractions
{
    public class PrintBarcodeOperation : TextDocumentOperation
    {
        public PrintBarcodeOperation()
        {
        }

        public PrintBarcodeOperation(string text, int widthMm, int heightMm, BarcodeFormat format)
        {
            Text = text;
            WidthMm = widthMm;
            HeightMm = heightMm;
            Format = format;
        }

        public string Text { get; set; }
        public int WidthMm { get; set; }
        public int HeightMm { get; set; }
        public BarcodeFormat Format { get; set; }
    }
}
