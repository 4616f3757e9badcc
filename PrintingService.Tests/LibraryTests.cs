/*
 * Tests helpers in both the Documents namespace and the Abstractions namespace. For each namespace
 * it checks how a TextDocumentBuilder shares line formats and allows only one Build. It also
 * checks how PrintTextDocumentToString lays out a document in a fixed width with an indent, and
 * how PrintingServiceException builds its message and category from an error code.
 */
using PrintingService.Documents;
using Abstractions = PrintingService.Abstractions;

namespace PrintingService.Tests;

public class LibraryTests
{
    [Fact]
    public void TextDocumentBuilderBuildsADocumentOnce()
    {
        var builder = new TextDocumentBuilder("Anna", "Receipt");
        builder.Line("{0}", ["a"]);
        builder.Line("{0,5}", ["b"]);
        builder.Line("{0}", ["c"]);
        builder.Divider('-');
        builder.Cut(true);
        var document = builder.Build();
        Assert.Equal(("Anna", "Receipt"), (document.User, document.Description));
        // Formats are deduplicated: the third line reuses "{0}", so only two formats are stored
        // and the indexes are 0, 1, 0.
        Assert.Equal(["{0}", "{0,5}"], document.LineFormats);
        Assert.Equal([0, 1, 0], document.Operations.OfType<PrintLineOperation>().Select(x => x.FormatIndex));
        Assert.True(Assert.IsType<CutOperation>(document.Operations[^1]).FullCut);
        // After Build the builder no longer accepts operations; any further call throws
        // NullReferenceException.
        Assert.Throws<NullReferenceException>(() => builder.Eject());

        var other = new Abstractions.TextDocumentBuilder("Anna", "Report");
        other.Line("{0}", ["a"]);
        other.Line("{0}", ["b"]);
        other.Logo(2, Abstractions.ContentAlignment.Center);
        var otherDocument = other.Build();
        // The Abstractions builder also maps both "{0}" lines to index 0.
        Assert.Equal([0, 0], otherDocument.Operations.OfType<Abstractions.PrintLineOperation>().Select(x => x.FormatIndex));
        Assert.Equal(2, Assert.IsType<Abstractions.PrintLogoOperation>(otherDocument.Operations[^1]).LogoIndex);
        Assert.Throws<NullReferenceException>(() => other.Cut());
    }

    [Fact]
    public void PrintTextDocumentToStringLaysOutLines()
    {
        var document = new TextDocument { LineFormats = ["{0,-6}{1,4}", "{0}"] };
        document.Operations.AddRange([new PrintLineOperation(0, ["Tea", "3"]), new PrintLineOperation(1, "abcdefghijkl"), new PrintDividerOperation('-'),
            new LineFeedOperation(2), new CutOperation(), new PrintLineOperation(1, "x\ny")]);

        // Only the text layout is used, so the constructor gets nulls and an empty configuration.
        var lines = new PrintingServiceApi(null!, new Microsoft.Extensions.Configuration.ConfigurationBuilder().Build(), null!).PrintTextDocumentToString(document, 7, 2);

        // Width 7 and indent 2 leave 5 characters per line: "Tea      3" wraps to "Tea  " and "
        // 3", and "abcdefghijkl" to three pieces; the divider fills 5; each line feed gives an
        // empty unindented line; the cut prints nothing; "\n" splits a line.
        Assert.Equal(["  Tea  ", "      3", "  abcde", "  fghij", "  kl", "  -----", "", "", "  x", "  y"], lines);
    }

    [Fact]
    public void PrintingServiceExceptionsCarryTheirMessageAndCategory()
    {
        var exception = new PrintingServiceException(PrintingServiceErrorCode.PrinterDoesntExist, "Kitchen");
        Assert.Equal(("Printer does not exist: Kitchen", PrintingServiceErrorCodeCategory.ServerError), (exception.Message, exception.ErrorCategory));
        // Without arguments the message template is left unformatted, placeholder included.
        Assert.Equal("Printer does not exist: {0}", new PrintingServiceException(PrintingServiceErrorCode.PrinterDoesntExist).Message);
        var persistence = new PrintingServiceException(PrintingServiceErrorCode.PersistenceError, new IOException("disk"));
        // Given an inner exception instead of arguments, the message is the error code's name.
        Assert.Equal(("PersistenceError", PrintingServiceErrorCodeCategory.ServerError, "disk"), (persistence.Message, persistence.ErrorCategory, persistence.InnerException!.Message));

        var other = new Abstractions.PrintingServiceException(Abstractions.PrintingServiceErrorCode.DuplicatePrinterName, "Bar");
        Assert.Equal(("Printer with specified name already exists: Bar", Abstractions.PrintingServiceErrorCodeCategory.ServerError), (other.Message, other.ErrorCategory));
        // A code with no defined member still maps to ServerError.
        Assert.Equal(Abstractions.PrintingServiceErrorCodeCategory.ServerError, new Abstractions.PrintingServiceException((Abstractions.PrintingServiceErrorCode)99).ErrorCategory);
    }
}
