/*
 * Text document holding an ordered list of operations and a list of line format strings, which
 * line operations reference by index.
 */
using System.Collections.Generic;

namespace PrintingService.Documents;

public class TextDocument : PrinterDocument
{
    public List<string> LineFormats { get; set; } = new List<string>();

    public List<TextDocumentOperation> Operations { get; set; } = new List<TextDocumentOperation>();

    public TextDocument()
    {
    }

    public TextDocument(string? user, string? description, List<int>? lineWidthGroups = null) : base(user, description)
    {
    }

    /// <summary>
    /// Appends even a duplicate string and returns its zero-based index, e.g. 2 when two formats
    /// were already present.
    /// </summary>
    public int AddLineFormat(string lineFormat)
    {
        LineFormats.Add(lineFormat);
        return LineFormats.Count - 1;
    }
}
