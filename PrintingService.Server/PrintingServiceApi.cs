using PrintingService.Documents;

namespace PrintingService;

/// <summary>
/// Holds no state and declares only a public parameterless constructor.
/// </summary>
public class PrintingServiceApi
{
    public PrintingServiceApi()
    {
    }

    /// <summary>
    /// Lays out a document as text lines of lineWidth characters, each starting with indent spaces.
    /// </summary>
    public IEnumerable<string> PrintTextDocumentToString(TextDocument printDocument, int lineWidth, int indent = 0)
    {
        return printDocument.Operations.SelectMany(operation => PrintOperationToString(printDocument, operation, lineWidth, indent)).ToList();
    }

    /// <summary>
    /// The lines of one operation: a line's format filled with its cells and wrapped, a divider over the line, empty lines
    /// for a line feed; other operations give none.
    /// </summary>
    public static IEnumerable<string> PrintOperationToString(TextDocument document, TextDocumentOperation operation, int lineWidth, int indent = 0)
    {
        var prefix = new string(' ', indent);
        var width = Math.Max(1, lineWidth - indent);
        switch (operation)
        {
            case PrintLineOperation line:
                var text = string.Format(document.LineFormats[line.FormatIndex], line.CellValues ?? Array.Empty<string>());
                foreach (var part in text.Replace("\r", "").Split('\n'))
                    for (int i = 0; i == 0 || i < part.Length; i += width)
                        yield return prefix + part.Substring(i, Math.Min(width, part.Length - i));
                break;
            case PrintDividerOperation divider:
                yield return prefix + new string(divider.DividerChar, width);
                break;
            case LineFeedOperation lineFeed:
                for (int i = 0; i < lineFeed.LineCount; i++)
                    yield return "";
                break;
        }
    }
}
