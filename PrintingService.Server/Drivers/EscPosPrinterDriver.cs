/*
 * Turns a text document into one ESC/POS byte stream: a start sequence and leading line feeds,
 * then each operation's text lines followed by its control bytes, then an optional buzzer,
 * trailing line feeds and an end sequence. Control sequences come from hex strings in the
 * settings, and Hex fills in their {name} tokens. Condensed mode is switched on and off by
 * operations, and it sets the line width and the code page numbers used by later operations.
 */
using System.Text;
using System.Text.RegularExpressions;
using PrintingService.Documents;
using PrintingService.Drivers.EscPosPrinter.Abstractions;
using QRCoder;

namespace PrintingService.Drivers;

internal class EscPosPrinterDriver : PrinterDriver
{
    /// <summary>
    /// Tried in this order for each text line; the first that holds all its characters encodes it.
    /// </summary>
    internal static readonly int[] CodePages = { 852, 855, 1250, 1251 };

    private readonly EscPosPrinterSettings settings;

    /// <summary>
    /// Code pages 852, 855, 1250 and 1251 are not built into .NET Core's Encoding. Registering the
    /// provider here, before any static member is used, lets GetEncoding find them both in this
    /// class and in callers that read CodePages.
    /// </summary>
    static EscPosPrinterDriver() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

    public EscPosPrinterDriver(EscPosPrinterSettings settings) => this.settings = settings;

    public override byte[] Print(TextDocument document, TextDocumentStatus status)
    {
        var output = new List<byte>();
        var condensed = false;
        int? selectedPage = null;
        var indent = settings.Indent ?? 0;
        // The line ending is chosen once for the whole document: CR, CR LF, or LF for any other
        // setting.
        var lineFeed = settings.EscLineFeed switch
        {
            EscPosLineFeed.CR => new byte[] { 0x0D },
            EscPosLineFeed.CRLF => new byte[] { 0x0D, 0x0A },
            _ => new byte[] { 0x0A }
        };

        // ESC t n, sent only when the page number differs from the one selected last
        void SelectPage(int number)
        {
            if (selectedPage != number)
                output.AddRange(new byte[] { 0x1B, 0x74, (byte)number });
            selectedPage = number;
        }

        void WriteLine(string line, int codePage, int pageNumber)
        {
            SelectPage(pageNumber);
            output.AddRange(Encoding.GetEncoding(codePage).GetBytes(line));
            output.AddRange(lineFeed);
            // The count grows as bytes are built, not as the printer receives them.
            status.LinesPrinted++;
        }

        void LineFeeds(int count)
        {
            for (int i = 0; i < count; i++)
                output.AddRange(lineFeed);
        }

        output.AddRange(Hex(settings.EscStartPrinting));
        LineFeeds(settings.LineFeedBefore);
        foreach (var operation in document.Operations)
        {
            // This is read before the operation's own mode switch below, so a condensed or normal
            // mode operation changes width and page numbers only from the next operation on. The
            // four page numbers must stay in the order of CodePages, because one index picks from
            // both arrays.
            var width = condensed ? settings.PrintableCharsCondensed : settings.PrintableCharsRegular;
            var pageNumbers = condensed
                ? new[] { settings.Cp852_Condensed, settings.Cp855_Condensed, settings.Cp1250_Condensed, settings.Cp1251_Condensed }
                : new[] { settings.Cp852_Regular, settings.Cp855_Regular, settings.Cp1250_Regular, settings.Cp1251_Regular };
            foreach (var line in PrintingServiceApi.PrintOperationToString(document, operation, width, indent))
            {
                // FindIndex gives -1 when no code page holds the line, and Math.Max then falls
                // back to index 0, which is 852. For example, an all-ASCII or Polish line holds in
                // 852 and gets index 0, while a Russian line fails 852, holds in 855 and gets
                // index 1.
                var page = Math.Max(0, Array.FindIndex(CodePages, codePage => Holds(codePage, line)));
                WriteLine(line, CodePages[page], pageNumbers[page]);
            }
            switch (operation)
            {
                case SelectCondensedModeOperation:
                    output.AddRange(Hex(settings.EscSelectCondensedMode));
                    condensed = true;
                    break;
                case SelectNormalModeOperation:
                    output.AddRange(Hex(settings.EscSelectRegularMode));
                    condensed = false;
                    break;
                case CutOperation when settings.EscCutEnabled:
                    output.AddRange(Hex(settings.EscCut));
                    break;
                case CashDrawerKickOutOperation when settings.EscDrawerKickOutEnabled:
                    output.AddRange(Hex(settings.EscDrawerKickOut));
                    break;
                case PrintLogoOperation logo:
                    output.AddRange(Hex(settings.EscPrintLogo, new() { ["index"] = new[] { (byte)logo.LogoIndex } }));
                    break;
                case PrintQRCodeOperation qr:
                    output.AddRange(QrCode(Encoding.UTF8.GetBytes(qr.Text ?? ""), qr.Alignment, qr.Size, qr.Model, qr.CorrectionLevel));
                    break;
                case PrintBytesQRCodeOperation qr:
                    output.AddRange(QrCode(qr.Bytes ?? Array.Empty<byte>(), qr.Alignment, qr.SizeMm, qr.Model, qr.CorrectionLevel));
                    break;
                case VerticalPaddingOperation padding:
                    // Padding is multiplied by 8 and clamped into one byte: 3 gives 24, while 40
                    // gives 320 and is sent as 255.
                    output.AddRange(new byte[] { 0x1B, 0x4A, (byte)Math.Clamp(padding.Padding * 8, 0, 255) });
                    break;
                case PrintRectangleOperation rectangle:
                    // Box lines skip the per-line code page search. The box-drawing page number is
                    // selected here, and every frame line is encoded with 852 under it.
                    SelectPage(condensed ? settings.CpBoxDrawing_Condensed : settings.CpBoxDrawing_Regular);
                    foreach (var line in Rectangle(rectangle, width, indent))
                        WriteLine(line, 852, selectedPage!.Value);
                    break;
                case PrintImageOperation image:
                    // Bytes per row round up to whole bytes: width 100 gives 13 and width 384
                    // gives 48. Row bytes and height then follow as two-byte low/high values, so a
                    // width of 384 sends 0x30 0x00.
                    var rowBytes = (image.Width + 7) / 8;
                    output.AddRange(new byte[] { 0x1D, 0x76, 0x30, 0x00, (byte)rowBytes, (byte)(rowBytes >> 8), (byte)image.Height, (byte)(image.Height >> 8) });
                    output.AddRange(image.Image ?? Array.Empty<byte>());
                    break;
                case EjectOperation:
                    output.Add(0x0C);
                    break;
            }
            // This count includes operations with no case above or whose feature is disabled.
            status.OperationsExecuted++;
        }
        if (settings.EscBuzzerEnabled)
            output.AddRange(Hex(settings.EscBuzzer));
        LineFeeds(settings.LineFeedAfter);
        output.AddRange(Hex(settings.EscEndPrinting));
        return output.ToArray();
    }

    /// <summary>
    /// Encodes and then decodes the text. A character the page cannot hold comes back changed, so
    /// the round trip equals the input only when every character fits.
    /// </summary>
    private static bool Holds(int codePage, string text)
    {
        var encoding = Encoding.GetEncoding(codePage);
        return encoding.GetString(encoding.GetBytes(text)) == text;
    }

    private byte[] QrCode(byte[] data, QRCodeAlignment alignment, int sizeMm, QRCodeModel model, QRCodeCorrectionLevel correctionLevel)
    {
        // The symbol is built only to learn its version, which sets its side in modules: version 1
        // gives 21 and version 2 gives 25.
        int modules;
        using (var generator = new QRCodeGenerator())
        using (var symbol = generator.CreateQrCode(data, (QRCodeGenerator.ECCLevel)((int)correctionLevel - 1)))
            modules = 17 + 4 * symbol.Version;
        // The requested size times 8 over the module count, rounded and kept within 1..16. For
        // example, 20 mm on a 25-module symbol gives 160 / 25 = 6.4, so 6.
        var moduleSize = Math.Clamp((int)Math.Round(sizeMm * 8.0 / modules), 1, 16);
        // The keys are the literal token names the EscQrCode setting must use, and a token spelled
        // differently makes Hex throw. The length bytes carry the data length plus 3, low byte
        // then high byte: 30 bytes give 33 and 0, and 300 bytes give 47 and 1.
        return Hex(settings.EscQrCode, new()
        {
            ["alignment"] = new[] { (byte)alignment },
            ["model + 48"] = new[] { (byte)((int)model + 48) },
            ["moduleSize"] = new[] { (byte)moduleSize },
            ["correctionLevel + 47"] = new[] { (byte)((int)correctionLevel + 47) },
            ["(data.Length + 3) % 256"] = new[] { (byte)((data.Length + 3) % 256) },
            ["(data.Length + 3) / 256"] = new[] { (byte)((data.Length + 3) / 256) },
            ["data"] = data
        });
    }

    /// <summary>
    /// A frame of box-drawing characters: columns at the printer's characters per mm (the line's
    /// characters over 72 mm of print on 80 mm paper, 48 mm on 57 mm paper), rows of 1/6 inch.
    /// </summary>
    private IEnumerable<string> Rectangle(PrintRectangleOperation rectangle, int lineWidth, int indent)
    {
        // Example on 80 mm paper with 48 characters a line: a box 36 mm wide gets 36 * 48 / 72 =
        // 24 columns. The count is capped at the line width less the indent and never drops below
        // 2, so both corners fit.
        var printWidthMm = settings.PaperWidth == EscPosPrinterPaperWidth.PaperWidth57mm ? 48.0 : 72.0;
        var columns = Math.Clamp((int)Math.Round(rectangle.WidthMm * lineWidth / printWidthMm), 2, Math.Max(2, lineWidth - indent));
        // A height of 10 mm gives 60 / 25.4 = 2.36, so 2 rows: top and bottom with no side rows
        // between them.
        var rows = Math.Max(2, (int)Math.Round(rectangle.HeightMm * 6 / 25.4));
        var prefix = new string(' ', indent);
        yield return prefix + "┌" + new string('─', columns - 2) + "┐";
        for (int i = 2; i < rows; i++)
            yield return prefix + "│" + new string(' ', columns - 2) + "│";
        yield return prefix + "└" + new string('─', columns - 2) + "┘";
    }

    /// <summary>
    /// The bytes of a hex string (white space ignored, null or empty gives none); each {name} token
    /// gives the bytes supplied for that name.
    /// </summary>
    internal static byte[] Hex(string? hex, Dictionary<string, byte[]>? values = null) =>
        Regex.Split(hex ?? "", @"(\{[^}]*\})").SelectMany(part => part.StartsWith('{')
            ? values != null && values.TryGetValue(part[1..^1], out var value) ? value : throw new PrinterDriverException("No value for " + part)
            : Convert.FromHexString(Regex.Replace(part, @"\s", ""))).ToArray();
}
