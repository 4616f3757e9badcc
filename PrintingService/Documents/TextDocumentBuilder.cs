/*
 * Builds a TextDocument step by step. Each method appends one operation to the private document,
 * so operations keep call order. Line also registers its format string only once and points the
 * line at that format's index. Build hands over the document and clears the field, so one builder
 * serves a single document and any call after Build throws NullReferenceException.
 */
using System;
using PrintingService.Documents;

namespace PrintingService.Documents;

public class TextDocumentBuilder
{
    private TextDocument _TextDocument = new();

    /// <summary>
    /// Constructor. Initializes a new instance of the <see cref="TextDocumentBuilder"/> class.
    /// </summary>
    public TextDocumentBuilder(string user, string description)
    {
        _TextDocument.User = user;
        _TextDocument.Description = description;
    }

    public void Line(string format, string[] contents)
    {
        // -1 marks that no stored format has matched yet.
        int formatIndex = -1;
        for (int i = 0; i < _TextDocument.LineFormats.Count; i++)
        {
            // string.Equals compares ordinally and case-sensitively, so "A" and "a" become two
            // separate formats.
            if (_TextDocument.LineFormats[i].Equals(format))
            {
                formatIndex = i;
                break;
            }
        }

        // E.g. with formats ["A", "B"], Line("B", ...) reuses index 1 while Line("C", ...) appends
        // and uses index 2.
        if (formatIndex == -1)
        {
            _TextDocument.LineFormats.Add(format);
            formatIndex = _TextDocument.LineFormats.Count - 1;
        }

        // The contents array is stored by reference, so changing it after this call changes the
        // queued line.
        _TextDocument.Operations.Add(new PrintLineOperation(formatIndex, contents));
    }

    public void Cut(bool fullCut = false)
    {
        _TextDocument.Operations.Add(new CutOperation(fullCut));
    }

    public void CashDrawerKickout()
    {
        _TextDocument.Operations.Add(new CashDrawerKickOutOperation());
    }

    public void Eject()
    {
        _TextDocument.Operations.Add(new EjectOperation());
    }

    /// <summary>
    /// There is no range check, so a zero or negative count passes straight into the operation.
    /// </summary>
    public void LineFeed(int lineCount = 1)
    {
        _TextDocument.Operations.Add(new LineFeedOperation(lineCount));
    }

    public void BytesQRCode(byte[] bytes, QRCodeAlignment alignment, int sizeMm, QRCodeModel model, QRCodeCorrectionLevel correctionLevel)
    {
        _TextDocument.Operations.Add(new PrintBytesQRCodeOperation(bytes, alignment, sizeMm, model, correctionLevel));
    }

    public void QRCode(string content, QRCodeAlignment alignment, int sizeMm, QRCodeModel model, QRCodeCorrectionLevel correctionLevel)
    {
        _TextDocument.Operations.Add(new PrintQRCodeOperation(content, alignment, sizeMm, model, correctionLevel));
    }

    public void Rectangle(double widthMm, double heightMm, int borderSize)
    {
        _TextDocument.Operations.Add(new PrintRectangleOperation(widthMm, heightMm, borderSize));
    }

    public void VerticalPadding(int padding)
    {
        _TextDocument.Operations.Add(new VerticalPaddingOperation(padding));
    }

    public void Divider(char divider)
    {
        _TextDocument.Operations.Add(new PrintDividerOperation(divider));
    }

    public void Logo(int index)
    {
        _TextDocument.Operations.Add(new PrintLogoOperation(index));
    }

    public void SelectCondensedMode()
    {
        _TextDocument.Operations.Add(new SelectCondensedModeOperation());
    }

    public void SelectNormalMode()
    {
        _TextDocument.Operations.Add(new SelectNormalModeOperation());
    }

    public TextDocument Build()
    {
        var ret = _TextDocument;
        // Because the field is nulled, a second Build returns null and every other builder call
        // throws.
        _TextDocument = null!;
        return ret;
    }
}
