/*
 * Describes a QR code built from raw bytes instead of text, with alignment, printed size in
 * millimetres, QR model and correction level. Its size property is named SizeMm, whereas the text
 * QR operation keeps the same millimetre argument in Size.
 */
namespace PrintingService.Abstractions
{
    public class PrintBytesQRCodeOperation : TextDocumentOperation
    {
        public PrintBytesQRCodeOperation()
        {
        }

        public PrintBytesQRCodeOperation(byte[] bytes, ContentAlignment alignment, int sizeMm, QRCodeModel model, QRCodeCorrectionLevel correctionLevel)
        {
            Bytes = bytes;
            Alignment = alignment;
            SizeMm = sizeMm;
            Model = model;
            CorrectionLevel = correctionLevel;
        }

        public byte[] Bytes { get; set; }
        public ContentAlignment Alignment { get; set; }
        public int SizeMm { get; set; }
        public QRCodeModel Model { get; set; }
        public QRCodeCorrectionLevel CorrectionLevel { get; set; }
    }
}
