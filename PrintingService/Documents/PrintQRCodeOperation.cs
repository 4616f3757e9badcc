/*
 * Defines the QR model, correction level and alignment enums, which the byte variant also uses,
 * and a text QR code operation that holds the encoded text with those settings.
 */
namespace PrintingService.Documents;

public enum QRCodeModel
{
    Model1 = 1,
    Model2 = 2,
    Micro = 3
}

public enum QRCodeCorrectionLevel
{
    L = 1,
    M = 2,
    Q = 3,
    H = 4
}

/// <summary>
/// Left is 0, so a QR operation made with the parameterless constructor is left-aligned.
/// </summary>
public enum QRCodeAlignment
{
    Left = 0,
    Center = 1,
    Right = 2
}

public class PrintQRCodeOperation : TextDocumentOperation
{
    public PrintQRCodeOperation() { }

    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="PrintQRCodeOperation"/> class.
    /// </summary>
    /// <param name="text">Encoded text</param>
    public PrintQRCodeOperation(string? text, QRCodeAlignment alignment, int sizeMm, QRCodeModel model, QRCodeCorrectionLevel correctionLevel)
    {
        Text = text;
        Alignment = alignment;
        // The sizeMm argument is stored in Size; the byte variant stores the same value in SizeMm.
        Size = sizeMm;
        Model = model;
        CorrectionLevel = correctionLevel;
    }

    public string? Text { get; set; }
    public QRCodeAlignment Alignment { get; set; }
    public int Size { get; set; }
    public QRCodeModel Model { get; set; }
    public QRCodeCorrectionLevel CorrectionLevel { get; set; }
}
