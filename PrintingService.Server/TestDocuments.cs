/*
 * Builds each test document kind with TextDocumentBuilder from fixed sample data and the printer's
 * widths and port settings. Every column layout is derived from those widths, so lines fill the
 * width without passing it. CpTable lists what each driver code page holds and CpTest prints
 * sentences that need different pages. The receipt and the report exercise QR code, cash drawer,
 * divider, condensed mode and cut operations.
 */
using System.Globalization;
using System.Text;
using PrintingService.Documents;
using PrintingService.Drivers;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using PrintingService.Drivers.EscPosPrinter.Abstractions;

namespace PrintingService;

/// <summary>
/// Builds the documents that PrintTestDocument prints, laid out for the printer's width in characters.
/// </summary>
internal static class TestDocuments
{
    private static readonly (string Language, string Sentence)[] Samples =
    {
        ("Czech:", "Příliš žluťoučký kůň úpěl ďábelské ódy."),
        ("Polish:", "Zażółć gęślą jaźń."),
        ("Russian:", "Съешь же ещё этих мягких французских булок, да выпей чаю.")
    };

    private static readonly (string Name, decimal Price)[] Items =
    {
        ("Coffee", 2.50m),
        ("Croissant", 1.80m),
        ("Water", 1.20m)
    };

    public static TextDocument Create(Abstractions.TestDocumentKind kind, Printer printer)
    {
        // Marvin prints condensed text in its regular width.
        var (width, condensedWidth) = printer.Settings switch
        {
            EscPosPrinterSettings escPos => (escPos.PrintableCharsRegular, escPos.PrintableCharsCondensed),
            EscPosGraphicsPrinterSettings graphics => (graphics.PrintableCharsRegular, graphics.PrintableCharsRegular),
            _ => throw new PrintingServiceException(PrintingServiceErrorCode.InvalidPrinterParameters)
        };
        var port = PrintingServiceApi.GetPortSettings(printer.Settings)!;
        var builder = new TextDocumentBuilder("PrintingService", "Test document " + kind);
        var total = Items.Sum(item => item.Price);
        switch (kind)
        {
            case Abstractions.TestDocumentKind.TestPage:
                builder.Line("{0,-9}{1}", new[] { "Printer:", printer.Name ?? "" });
                builder.Line("{0,-9}{1}", new[] { "Type:", printer.PrinterType ?? "" });
                builder.Line("{0,-9}{1} {2}", new[] { "Port:", port.PortType.ToString(), PortTarget(port) });
                // A ruler made of the last digit of each column number, as wide as a line: width
                // 12 gives 123456789012.
                builder.Line("{0}", new[] { string.Concat(Enumerable.Range(1, width).Select(i => i % 10)) });
                builder.QRCode(printer.Name ?? "", QRCodeAlignment.Center, 20, QRCodeModel.Model2, QRCodeCorrectionLevel.M);
                builder.Cut();
                break;
            case Abstractions.TestDocumentKind.CpTable:
                // Reading CodePages runs the driver's static constructor, which registers the code
                // page encodings that GetEncoding needs below.
                foreach (var codePage in EscPosPrinterDriver.CodePages)
                {
                    builder.Line("Code page {0}", new[] { codePage.ToString() });
                    var upperHalf = Enumerable.Range(128, 128).Select(b => (byte)b).ToArray();
                    // Decodes the upper 128 byte values and drops any that decode to control
                    // characters.
                    var chars = Encoding.GetEncoding(codePage).GetString(upperHalf).Where(c => !char.IsControl(c));
                    // Characters a space apart: n of them take 2n - 1 columns.
                    foreach (var chunk in chars.Chunk((width + 1) / 2))
                        builder.Line("{0}", new[] { string.Join(' ', chunk) });
                }
                break;
            case Abstractions.TestDocumentKind.CpTest:
                foreach (var (language, sentence) in Samples)
                {
                    builder.Line("{0}", new[] { language });
                    // Each sentence is a line of its own, so the driver picks a code page for it
                    // alone: the Czech and Polish lines can use a Latin page and the Russian line
                    // a Cyrillic one.
                    builder.Line("{0}", new[] { sentence });
                }
                break;
            case Abstractions.TestDocumentKind.TestReceipt:
                // Names take the width less 10, left-aligned, and amounts take 10, right-aligned:
                // width 32 gives {0,-22}{1,10}.
                var itemFormat = $"{{0,-{width - 10}}}{{1,10}}";
                foreach (var (name, price) in Items)
                    builder.Line(itemFormat, new[] { name, Amount(price) });
                builder.Divider('-');
                // The three sample prices total 5.50.
                builder.Line(itemFormat, new[] { "Total", Amount(total) });
                builder.QRCode("Test receipt, total " + Amount(total), QRCodeAlignment.Center, 20, QRCodeModel.Model2, QRCodeCorrectionLevel.M);
                builder.CashDrawerKickout();
                builder.Cut();
                break;
            case Abstractions.TestDocumentKind.TestReport:
                builder.SelectCondensedMode();
                // Three right-aligned columns of 7 leave the condensed width less 21 for the item
                // name: a condensed width of 42 gives {0,-21}.
                var rowFormat = $"{{0,-{condensedWidth - 21}}}{{1,7}}{{2,7}}{{3,7}}";
                builder.Line(rowFormat, new[] { "Item", "Qty", "Price", "Amount" });
                builder.Divider('-');
                foreach (var (name, price) in Items)
                    builder.Line(rowFormat, new[] { name, "2", Amount(price), Amount(2 * price) });
                builder.Divider('=');
                // Every row doubles its price, so the total is 2 * 5.50 = 11.00.
                builder.Line(rowFormat, new[] { "Total", "", "", Amount(2 * total) });
                builder.SelectNormalMode();
                builder.Cut();
                break;
        }
        return builder.Build();
    }

    /// <summary>
    /// Invariant culture keeps a dot as decimal separator whatever the server's culture.
    /// </summary>
    private static string Amount(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);

    /// <summary>
    /// Unset targets and unknown port types print as an empty string.
    /// </summary>
    private static string PortTarget(PrinterPortSettings port) => port.PortType switch
    {
        PrinterPortType.FILE => port.FilePort.FilePath,
        PrinterPortType.TCP_IP => $"{port.NetworkPort.Host}:{port.NetworkPort.Port}",
        PrinterPortType.COM => port.ComPort.Name,
        PrinterPortType.LPT => port.LptPort.Name,
        PrinterPortType.USB => port.UsbPort.UsbId,
        PrinterPortType.BLUETOOTH => port.BluetoothPort.DeviceHardwareAddress,
        _ => null
    } ?? "";
}
