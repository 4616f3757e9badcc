/*
 * A document made of line format strings and an ordered operation list; a PrintLineOperation
 * refers to a format by its index in LineFormats, so entries must not be reordered or removed once
 * referenced.
 */
using System.Collections.Generic;

namespace PrintingService.Abstractions
{
    public class TextDocument : PrinterDocument
    {
        public List<string> LineFormats { get; set; } = new List<string>();

        public List<TextDocumentOperation> Operations { get; set; } = new List<TextDocumentOperation>();

        public TextDocument()
        {
        }

        public TextDocument(string user, string description, List<int> lineWidthGroups = null) : base(user, description)
        {
        }

        #region Methods

        /// <summary>
        /// Appends without checking for duplicates and returns the new index: 0 for the first
        /// format, 1 for the second.
        /// </summary>
        public int AddLineFormat(string lineFormat)
        {
            LineFormats.Add(lineFormat);

            return LineFormats.Count - 1;
        }

        #endregion
    }
}
