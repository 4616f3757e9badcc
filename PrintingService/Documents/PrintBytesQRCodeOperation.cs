/*
 * QR code operation whose payload is a raw byte array instead of text. The five-argument
 * constructor copies each argument into the property of the same meaning, keeping sizeMm under the
 * name SizeMm.
 */
namespace PrintingService.Documents;

public class PrintBytesQRCodeOperation : TextDocumentOperation
{
    /// <summary>
    /// Leaves Bytes null and Alignment at Left, the enum's zero value.
    /// </summary>
    public PrintBytesQRCodeOperation() { }

    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="PrintBytesQRCodeOperation"/> class.
    /// </summary>
    /// <param name="bytes">Bytes</param>
    public PrintBytesQRCodeOperation(byte[]? bytes, QRCodeAlignment alignment, int sizeMm, QRCodeModel model, QRCodeCorrectionLevel correctionLevel)
    {
        Bytes = bytes;
        Alignment = alignment;
        SizeMm = sizeMm;
        Model = model;
        CorrectionLevel = correctionLevel;
    }

    public byte[]? Bytes { get; set; }
    public QRCodeAlignment Alignment { get; set; }
    public int SizeMm { get; set; }
    public QRCodeModel Model { get; set; }
    public QRCodeCorrectionLevel CorrectionLevel { get; set; }
}
