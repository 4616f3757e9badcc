/*
 * Checks that each built-in test document kind fits the paper width of a text printer and of a
 * graphics printer. Layout walks a document's operations, follows the width that mode switches
 * select, and renders each operation to text lines. The theory then looks for expected lines,
 * characters and operations in every kind.
 */
using PrintingService.Documents;
using PrintingService.Drivers;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using PrintingService.Drivers.EscPosPrinter.Abstractions;
using Kind = PrintingService.Abstractions.TestDocumentKind;

namespace PrintingService.Tests;

public class TestDocumentsTests
{
    /// <summary>
    /// Lays out a kind as the drivers do (condensed lines in the condensed width) and checks that no line is
    /// of several cells is longer than its mode's width before wrapping.
    /// </summary>
    private static (TextDocument Document, List<string> Lines) Layout(Kind kind, Printer printer, int width, int condensed)
    {
        var document = TestDocuments.Create(kind, printer);
        var lines = new List<string>();
        var lineWidth = width;
        foreach (var operation in document.Operations)
        {
            // A condensed or normal mode operation sets the width for every operation after it;
            // any other operation keeps the current width.
            lineWidth = operation switch { SelectCondensedModeOperation => condensed, SelectNormalModeOperation => width, _ => lineWidth };
            if (operation is PrintLineOperation { CellValues.Length: > 1 } line)
                Assert.True(string.Format(document.LineFormats[line.FormatIndex], line.CellValues!).Length <= lineWidth);
            // Each operation is rendered at the current width, so a report line printed in
            // condensed mode is laid out in the condensed width.
            lines.AddRange(PrintingServiceApi.PrintOperationToString(document, operation, lineWidth));
        }
        return (document, lines);
    }

    [Theory]
    [InlineData("EscPos")]
    [InlineData("Marvin")]
    public void Create_BuildsEachKindInThePrinterWidth(string type)
    {
        var port = new PrinterPortSettings { PortType = PrinterPortType.FILE, FilePort = { FilePath = "/tmp/test.prn" } };
        PrinterSettings settings = type == "EscPos"
            ? new EscPosPrinterSettings { WidthPreset = EscPosPrinterWidthPreset.Preset_57_32, PortSettings = port }
            : new EscPosGraphicsPrinterSettings { Preset = EscPosGraphicsPrinterWidthPreset.Preset_57_31, PortSettings = port };
        // These are the expected normal and condensed widths for each preset: the text preset
        // gives 32 and 42 columns, and the graphics preset gives 31 in both modes.
        var (width, condensed) = type == "EscPos" ? (32, 42) : (31, 31);
        var printer = new Printer { Name = "Kitchen", PrinterType = type, Settings = settings };

        var (page, lines) = Layout(Kind.TestPage, printer, width, condensed);
        Assert.Contains("Printer: Kitchen", lines);
        Assert.Contains("Type:    " + type, lines);
        Assert.Contains("Port:    FILE /tmp/test.prn", lines);
        // The numbered ruler, cut to the width (32 or 31 characters), must appear whole on one
        // line.
        Assert.Contains("12345678901234567890123456789012"[..width], lines);
        Assert.Contains(page.Operations, o => o is PrintQRCodeOperation);
        Assert.IsType<CutOperation>(page.Operations[^1]);

        // The lines are joined without separators, so a search can match text that a line break
        // splits.
        var table = string.Concat(Layout(Kind.CpTable, printer, width, condensed).Lines);
        foreach (var text in new[] { "Code page 852", "Code page 855", "Code page 1250", "Code page 1251", "╬", "Ж", "ő", "ў" })
            Assert.Contains(text, table);
        Assert.DoesNotContain(table, char.IsControl);

        var sample = string.Concat(Layout(Kind.CpTest, printer, width, condensed).Lines);
        Assert.Contains("Příliš žluťoučký kůň úpěl ďábelské ódy.", sample);
        Assert.Contains("Zażółć gęślą jaźń.", sample);
        Assert.Contains("Съешь же ещё этих мягких французских булок, да выпей чаю.", sample);

        var (receipt, receiptLines) = Layout(Kind.TestReceipt, printer, width, condensed);
        // The receipt total is padded to the full normal width: for example, 32 columns with Total
        // at the left and 5.50 at the right.
        Assert.Contains(receiptLines, l => l.StartsWith("Total ") && l.EndsWith(" 5.50") && l.Length == width);
        Assert.Contains(receipt.Operations, o => o is CashDrawerKickOutOperation);
        Assert.IsType<CutOperation>(receipt.Operations[^1]);

        var (report, reportLines) = Layout(Kind.TestReport, printer, width, condensed);
        Assert.IsType<SelectCondensedModeOperation>(report.Operations[0]);
        // The report starts in condensed mode, so its header spans the condensed width (42 or 31)
        // until a normal mode operation follows.
        Assert.Contains(reportLines, l => l.StartsWith("Item ") && l.EndsWith(" Amount") && l.Length == condensed);
        Assert.Contains(report.Operations, o => o is SelectNormalModeOperation);
        Assert.IsType<CutOperation>(report.Operations[^1]);
    }
}
