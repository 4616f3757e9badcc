/*
 * Describes a QR code built from text, with alignment, QR model and error correction level.
 */
namespace PrintingService.Abstractions
{
    public class PrintQRCodeOperation : TextDocumentOperation
    {
        public PrintQRCodeOperation()
        {
        }

        public PrintQRCodeOperation(string text, ContentAlignment alignment, int sizeMm, QRCodeModel model, QRCodeCorrectionLevel correctionLevel)
        {
            Text = text;
            Alignment = alignment;
            // The sizeMm argument lands in Size, so Size holds millimetres although its name omits
            // the unit; sizeMm 30 gives Size 30.
            Size = sizeMm;
            Model = model;
            CorrectionLevel = correctionLevel;
        }

        public string Text { get; set; }
        public ContentAlignment Alignment { get; set; }
        public int Size { get; set; }
        public QRCodeModel Model { get; set; }
        public QRCodeCorrectionLevel CorrectionLevel { get; set; }
    }
}
