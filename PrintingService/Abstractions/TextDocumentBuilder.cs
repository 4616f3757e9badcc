/*
 * Assembles a TextDocument step by step, with each method appending one operation in call order
 * and Line also reusing or registering its line format. Build hands the document over and clears
 * the builder's reference, so one builder yields one document. After Build, any adding method
 * throws NullReferenceException on the cleared field, and a second Build returns null.
 */
using System;

namespace PrintingService.Abstractions
{
    public class TextDocumentBuilder
    {
        /// <summary>
        /// Created together with the builder and set to null by Build.
        /// </summary>
        private TextDocument _TextDocument = new TextDocument();
         
        public TextDocumentBuilder(string user, string description)
        {
            _TextDocument.User = user;
            _TextDocument.Description = description;
        }

        /// <summary>
        /// Reuses an identical existing format string so lines sharing a layout share one index; a
        /// format not yet seen goes to the end.
        /// </summary>
        public void Line(string format, string[] contents)
        {
            var formatIndex = -1;

            // Linear search where the first match wins; with formats [A, B], Line(B, ...) uses
            // index 1, while Line(C, ...) appends C and uses index 2.
            for (int i = 0; i < _TextDocument.LineFormats.Count; i++)
            {
                // string.Equals compares ordinally, so formats differing only in case or
                // whitespace count as different.
                if (_TextDocument.LineFormats[i].Equals(format))
                {
                    formatIndex = i;
                    break;
                }
            }

            if (formatIndex == -1)
            {
                // New formats are only ever appended, so indexes already held by earlier
                // operations stay valid.
                _TextDocument.LineFormats.Add(format);
                formatIndex = _TextDocument.LineFormats.Count - 1;
            }

            // The contents array is stored by reference, so later changes to it by the caller show
            // up in the operation.
            _TextDocument.Operations.Add(new PrintLineOperation(formatIndex, contents));
        }

        /// <summary>
        /// Defaults to a cut that is not a full cut.
        /// </summary>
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
        /// Defaults to one line, matching LineFeedOperation's parameterless constructor.
        /// </summary>
        public void LineFeed(int lineCount = 1)
        {
            _TextDocument.Operations.Add(new LineFeedOperation(lineCount));
        }

        public void BytesQRCode(byte[] bytes, ContentAlignment alignment, int sizeMm, QRCodeModel model, QRCodeCorrectionLevel correctionLevel)
        {
            _TextDocument.Operations.Add(new PrintBytesQRCodeOperation(bytes, alignment, sizeMm, model, correctionLevel));
        }

        /// <summary>
        /// content goes to PrintQRCodeOperation.Text and sizeMm to its Size property.
        /// </summary>
        public void QRCode(string content, ContentAlignment alignment, int sizeMm, QRCodeModel model, QRCodeCorrectionLevel correctionLevel)
        {
            _TextDocument.Operations.Add(new PrintQRCodeOperation(content, alignment, sizeMm, model, correctionLevel));
        }

        public void Barcode(string text, int widthMm, int heightMm, BarcodeFormat format)
        {
            _TextDocument.Operations.Add(new PrintBarcodeOperation(text, widthMm, heightMm, format));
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

        public void Logo(int index, ContentAlignment alignment)
        {
            _TextDocument.Operations.Add(new PrintLogoOperation(index, alignment));
        }

        public void SelectCondensedMode()
        {
            _TextDocument.Operations.Add(new SelectCondensedModeOperation());
        }

        public void SelectNormalMode()
        {
            _TextDocument.Operations.Add(new SelectNormalModeOperation());
        }
        /// <summary>
        /// The local copy is needed because the field is cleared before returning.
        /// </summary>
        public TextDocument Build()
        {
            var textDocument = _TextDocument;

            _TextDocument = null;

            return textDocument;
        }
    }
}
