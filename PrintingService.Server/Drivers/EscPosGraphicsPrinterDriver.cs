/*
 * Renders a text document into a one-bit raster and turns it into printer bytes. Each operation's
 * text lines are drawn with SkiaSharp and thresholded into packed rows, and QR codes, padding,
 * rectangles and images add rows of their own. Rows collect in two parallel lists until a cut, a
 * drawer kick-out or the end of the document, when SendChunks splits them into image commands in
 * the configured print method and clears the lists.
 */
using PrintingService.Documents;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using QRCoder;
using SkiaSharp;

namespace PrintingService.Drivers;

/// <summary>
/// Draws the document as a black-and-white image and sends it to the printer in chunks of raster commands.
/// </summary>
internal class EscPosGraphicsPrinterDriver : PrinterDriver
{
    /// <summary>
    /// Each character occupies a 12-dot cell and each text line a 24-row band, so a 32-character
    /// line spans 384 dots.
    /// </summary>
    private const int CharWidth = 12, LineHeight = 24;

    private readonly EscPosGraphicsPrinterSettings settings;

    public EscPosGraphicsPrinterDriver(EscPosGraphicsPrinterSettings settings) => this.settings = settings;

    private int Width => settings.WidthInPixels;
    /// <summary>
    /// Bytes per packed row, rounding up: 384 dots give 48 bytes, 385 give 49.
    /// </summary>
    private int WidthBytes => (Width + 7) / 8;
    private bool Lab => settings.ControlCodeType == EscPrinterControlCodeType.LAB;

    public override byte[] Print(TextDocument document, TextDocumentStatus status)
    {
        var output = new List<byte>();
        // The rows drawn since the last cut or drawer kick-out (1 bit a pixel, black = 1) and whether a text line ends at each.
        var rows = new List<byte[]>();
        // Kept in step with rows, one flag per row, and read by SendChunks to count text lines per
        // chunk.
        var lineEnds = new List<bool>();
        using var typeface = SKTypeface.FromFamilyName("monospace");
        using var font = new SKFont(typeface, 20) { Edging = SKFontEdging.Alias };
        using var paint = new SKPaint { Color = SKColors.Black };

        Control(output, settings.EscStartPrinting);
        if (!Lab)
            output.AddRange(Enumerable.Repeat((byte)0x0A, settings.LineFeedBefore));
        foreach (var operation in document.Operations)
        {
            // Each line the API returns for an operation becomes its own text band, drawn before
            // any graphics the operation adds.
            foreach (var line in PrintingServiceApi.PrintOperationToString(document, operation, settings.PrintableCharsRegular, 0))
            {
                Draw(rows, lineEnds, LineHeight, canvas =>
                {
                    for (int i = 0; i < line.Length; i++)
                        canvas.DrawText(line[i].ToString(), i * CharWidth, 19, font, paint);
                }, true);
                status.LinesPrinted++;
            }
            switch (operation)
            {
                case PrintQRCodeOperation qr:
                    DrawQRCode(rows, lineEnds, QRCodeGenerator.GenerateQrCode(qr.Text ?? "", Ecc(qr.CorrectionLevel)), qr.Size, qr.Alignment);
                    break;
                case PrintBytesQRCodeOperation qr:
                    DrawQRCode(rows, lineEnds, QRCodeGenerator.GenerateQrCode(qr.Bytes ?? Array.Empty<byte>(), Ecc(qr.CorrectionLevel)), qr.SizeMm, qr.Alignment);
                    break;
                case VerticalPaddingOperation padding:
                    Draw(rows, lineEnds, Dots(padding.Padding), _ => { });
                    break;
                case PrintRectangleOperation rectangle:
                {
                    var border = rectangle.BorderSize;
                    using var frame = new SKPaint { Color = SKColors.Black, Style = SKPaintStyle.Stroke, StrokeWidth = border };
                    // The stroke is centred on the rectangle's edge, so insetting by half the
                    // border keeps it inside the band: with border 4 the path runs from 2 to the
                    // width in dots minus 2.
                    Draw(rows, lineEnds, Dots(rectangle.HeightMm), canvas => canvas.DrawRect(border / 2f, border / 2f,
                        Dots(rectangle.WidthMm) - border, Dots(rectangle.HeightMm) - border, frame));
                    break;
                }
                case PrintImageOperation image:
                    // Image data is packed one bit per pixel, each row padded to whole bytes: a
                    // 100-pixel-wide image has 13 bytes per row.
                    var stride = (image.Width + 7) / 8;
                    for (int y = 0; y < image.Height; y++)
                    {
                        var row = new byte[WidthBytes];
                        if (image.Image != null)
                            Array.Copy(image.Image, y * stride, row, 0, Math.Max(0, Math.Min(Math.Min(stride, WidthBytes), image.Image.Length - y * stride)));
                        if (Width % 8 != 0)
                            row[^1] &= (byte)(0xFF << (8 - Width % 8));
                        rows.Add(row);
                        lineEnds.Add(false);
                    }
                    break;
                case CutOperation:
                    // The pending rows are sent before the cut command so the cut follows the
                    // printed image.
                    SendChunks(output, rows, lineEnds);
                    Control(output, settings.EscCut);
                    break;
                case CashDrawerKickOutOperation:
                    SendChunks(output, rows, lineEnds);
                    Control(output, settings.EscDrawerKickOut);
                    break;
            }
            status.OperationsExecuted++;
        }
        SendChunks(output, rows, lineEnds);
        if (!Lab)
            output.AddRange(Enumerable.Repeat((byte)0x0A, settings.LineFeedAfter));
        Control(output, settings.EscEndPrinting);
        return output.ToArray();
    }

    private static QRCodeGenerator.ECCLevel Ecc(QRCodeCorrectionLevel level) => level switch
    {
        QRCodeCorrectionLevel.L => QRCodeGenerator.ECCLevel.L,
        QRCodeCorrectionLevel.Q => QRCodeGenerator.ECCLevel.Q,
        QRCodeCorrectionLevel.H => QRCodeGenerator.ECCLevel.H,
        _ => QRCodeGenerator.ECCLevel.M,
    };

    /// <summary>Millimetres to dots at the printer's Dpi.</summary>
    private int Dots(double mm) => (int)Math.Round(mm * settings.Dpi / 25.4);

    private void DrawQRCode(List<byte[]> rows, List<bool> lineEnds, QRCodeData data, int sizeMm, QRCodeAlignment alignment)
    {
        using (data)
        {
            var matrix = data.ModuleMatrix;
            // Each module gets a whole number of dots: 25 mm at 203 dpi is 200 dots, so a
            // 25-module matrix gets 8 dots per module; the size is capped at Width and a module is
            // at least 1 dot.
            var module = Math.Max(1, Math.Min(Dots(sizeMm), Width) / matrix.Count);
            var size = module * matrix.Count;
            // Left offset for the alignment; a 200-dot code on a 384-dot line is centred at 92.
            var left = alignment switch { QRCodeAlignment.Center => (Width - size) / 2, QRCodeAlignment.Right => Width - size, _ => 0 };
            using var paint = new SKPaint { Color = SKColors.Black };
            Draw(rows, lineEnds, size, canvas =>
            {
                for (int y = 0; y < matrix.Count; y++)
                    for (int x = 0; x < matrix.Count; x++)
                        if (matrix[y][x])
                            canvas.DrawRect(left + x * module, y * module, module, module, paint);
            });
        }
    }

    /// <summary>
    /// Draws a band of the given height on white and appends its rows; a text line ends at the band's last row.
    /// </summary>
    private void Draw(List<byte[]> rows, List<bool> lineEnds, int height, Action<SKCanvas> draw, bool textLine = false)
    {
        if (height <= 0)
            return;
        using var bitmap = new SKBitmap(Width, height, SKColorType.Gray8, SKAlphaType.Opaque);
        using (var canvas = new SKCanvas(bitmap))
        {
            canvas.Clear(SKColors.White);
            draw(canvas);
        }
        var pixels = bitmap.GetPixelSpan();
        for (int y = 0; y < height; y++)
        {
            var row = new byte[WidthBytes];
            for (int x = 0; x < Width; x++)
                if (pixels[y * bitmap.RowBytes + x] < 128)
                    row[x / 8] |= (byte)(0x80 >> (x % 8));
            rows.Add(row);
            lineEnds.Add(textLine && y == height - 1);
        }
    }

    /// <summary>
    /// Sends the rows drawn so far in chunks of at most ChunkLines text lines and ChunkHeight rows (0: no limit), then clears them.
    /// </summary>
    private void SendChunks(List<byte> output, List<byte[]> rows, List<bool> lineEnds)
    {
        int start = 0, lines = 0;
        for (int y = 0; y < rows.Count; y++)
        {
            if (lineEnds[y])
                lines++;
            // A chunk closes at the last row, after ChunkHeight rows, or after ChunkLines text
            // lines; with ChunkHeight 100 and ChunkLines 0, 250 rows go out as 100, 100 and 50.
            if (y == rows.Count - 1 || (settings.ChunkHeight > 0 && y + 1 - start >= settings.ChunkHeight) || (settings.ChunkLines > 0 && lines >= settings.ChunkLines))
            {
                Control(output, settings.EscBeforeChunk);
                ImageCommand(output, rows.GetRange(start, y + 1 - start));
                Control(output, settings.EscAfterChunk);
                start = y + 1;
                lines = 0;
            }
        }
        rows.Clear();
        lineEnds.Clear();
    }

    private void ImageCommand(List<byte> output, List<byte[]> rows)
    {
        var height = rows.Count;
        var data = rows.SelectMany(row => row).ToArray();
        switch (settings.PrintMethod)
        {
            case EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_DEFINE:
                // This method sends the chunk in bands of 24 rows; each column goes out as three
                // bytes of eight vertical dots, top dot in the high bit, with rows past the chunk
                // blank.
                for (int band = 0; band < height; band += 24)
                {
                    // Width follows as two bytes, low byte first; the lengths and sizes below use
                    // the same little-endian order.
                    output.AddRange(new byte[] { 0x1B, 0x2A, 0x21, (byte)Width, (byte)(Width >> 8) });
                    for (int x = 0; x < Width; x++)
                        for (int b = 0; b < 3; b++)
                        {
                            byte column = 0;
                            for (int bit = 0; bit < 8; bit++)
                            {
                                var y = band + b * 8 + bit;
                                if (y < height && (rows[y][x / 8] & (0x80 >> (x % 8))) != 0)
                                    column |= (byte)(0x80 >> bit);
                            }
                            output.Add(column);
                        }
                    output.AddRange(new byte[] { 0x1B, 0x4A, 0x18 });
                }
                break;
            case EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_STORE:
            case EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_STORE2:
                // The length counts the ten parameter bytes written next plus the image data.
                var p = 10 + data.Length;
                // The first form carries the length in two bytes, the second in four, so only the
                // second can hold more than 65525 bytes of image data.
                output.AddRange(settings.PrintMethod == EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_STORE
                    ? new byte[] { 0x1D, 0x28, 0x4C, (byte)p, (byte)(p >> 8) }
                    : new byte[] { 0x1D, 0x38, 0x4C, (byte)p, (byte)(p >> 8), (byte)(p >> 16), (byte)(p >> 24) });
                output.AddRange(new byte[] { 0x30, 0x70, 0x30, 0x01, 0x01, 0x31, (byte)Width, (byte)(Width >> 8), (byte)height, (byte)(height >> 8) });
                output.AddRange(data);
                output.AddRange(new byte[] { 0x1D, 0x28, 0x4C, 0x02, 0x00, 0x30, 0x32 });
                break;
            default:
                // The default method sends the chunk in one command with its width in bytes and
                // its height in rows, followed by the packed data.
                output.AddRange(new byte[] { 0x1D, 0x76, 0x30, 0x00, (byte)WidthBytes, (byte)(WidthBytes >> 8), (byte)height, (byte)(height >> 8) });
                output.AddRange(data);
                break;
        }
    }

    /// <summary>
    /// Appends a hex command string (spaces ignored, any case; null or empty: nothing); LAB sends none.
    /// </summary>
    private void Control(List<byte> output, string? hex)
    {
        if (!Lab)
            output.AddRange(EscPosPrinterDriver.Hex(hex));
    }
}
