/*
 * Checks the graphics driver, which renders a text document into 1-bit raster images and frames
 * them with the byte commands set in its settings. Settings builds those commands from hex
 * strings. In the expected bytes, "aa" becomes 0xAA and "C C" becomes 0xCC, so spaces are ignored.
 * Images parses a stream made only of GS v 0 images. The tests walk the output byte by byte to
 * check chunk splitting, the framing of each print method, LAB mode dropping the control commands,
 * and where black dots fall in the drawn text.
 */
using PrintingService.Documents;
using PrintingService.Drivers;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;

namespace PrintingService.Tests;

public class EscPosGraphicsPrinterDriverTests
{
    // The default width preset: 48 characters, 576 dots, 72 bytes a row.
    private const int RowBytes = 72;

    /// <summary>
    /// chunkHeight and chunkLines default to 0, which the tests without chunk checks use; the chunk
    /// test sets 100 rows and 2 lines.
    /// </summary>
    private static EscPosGraphicsPrinterSettings Settings(EscPrinterControlCodeType type, EscPosGraphicsPrinterPrintMethod method = EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_DIRECT,
        int chunkHeight = 0, int chunkLines = 0) => new EscPosGraphicsPrinterSettings
    {
        // Custom first, so that no value set below is lost to the preset switch.
        CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Custom,
        ControlCodeType = type, PrintMethod = method, ChunkHeight = chunkHeight, ChunkLines = chunkLines,
        EscStartPrinting = "aa", EscBeforeChunk = "BB", EscAfterChunk = "C C", EscCut = "DD", EscDrawerKickOut = "D1", EscEndPrinting = "EE",
        LineFeedBefore = 1, LineFeedAfter = 1,
    };

    private static TextDocument Document(Action<TextDocumentBuilder> build)
    {
        var builder = new TextDocumentBuilder("user", "test");
        build(builder);
        return builder.Build();
    }

    /// <summary>Decodes a stream made of GS v 0 commands only into (height, data) images.</summary>
    private static List<(int Height, byte[] Data)> Images(byte[] bytes)
    {
        var images = new List<(int, byte[])>();
        // Each image is 8 header bytes plus 72 bytes per row, so the step uses the height of the
        // image just added.
        for (int pos = 0; pos < bytes.Length; pos += 8 + RowBytes * images[^1].Item1)
        {
            Assert.Equal(new byte[] { 0x1D, 0x76, 0x30, 0x00, RowBytes, 0 }, bytes[pos..(pos + 6)]);
            // Height is a little-endian 16-bit value in header bytes 6 and 7.
            var height = bytes[pos + 6] | bytes[pos + 7] << 8;
            images.Add((height, bytes[(pos + 8)..(pos + 8 + RowBytes * height)]));
        }
        return images;
    }

    [Fact]
    public void Print_SendsStartChunksCutAndEnd()
    {
        var document = Document(b =>
        {
            foreach (var text in new[] { "one", "two", "three" })
                b.Line("{0}", new[] { text });
            b.QRCode("hello", QRCodeAlignment.Center, 20, QRCodeModel.Model2, QRCodeCorrectionLevel.M);
            b.Cut();
        });
        var status = new TextDocumentStatus();
        // ESC_POS control codes keep the start, chunk, cut and end commands from the settings; LAB
        // drops them, as the tests below show.
        var bytes = new EscPosGraphicsPrinterDriver(Settings(EscPrinterControlCodeType.ESC_POS, chunkHeight: 100, chunkLines: 2)).Print(document, status);

        // The start command comes first, then one 0x0A for LineFeedBefore = 1.
        Assert.Equal(new byte[] { 0xAA, 0x0A }, bytes[..2]);
        var heights = new List<int>();
        int pos = 2;
        // Each chunk is framed as 0xBB, a GS v 0 image, then 0xCC, so the loop stops at the first
        // byte that is not 0xBB.
        while (bytes[pos] == 0xBB)
        {
            Assert.Equal(new byte[] { 0x1D, 0x76, 0x30, 0x00, RowBytes, 0 }, bytes[(pos + 1)..(pos + 7)]);
            heights.Add(bytes[pos + 7] | bytes[pos + 8] << 8);
            pos += 9 + RowBytes * heights[^1];
            Assert.Equal(0xCC, bytes[pos++]);
        }
        // Two text lines of 24 rows end the first chunk; the third line and the QR code (29 modules of 5 dots for 20 mm at
        // 203 dpi) are cut at 100 rows.
        Assert.Equal(new[] { 48, 100, 69 }, heights);
        // After the chunks come the cut (0xDD), one feed for LineFeedAfter = 1 and the end command
        // (0xEE); no drawer command is sent because the document has no kick-out.
        Assert.Equal(new byte[] { 0xDD, 0x0A, 0xEE }, bytes[pos..]);
        Assert.Equal(3, status.LinesPrinted);
        // Five operations: three lines, the QR code and the cut; only the three lines count as
        // printed.
        Assert.Equal(5, status.OperationsExecuted);
    }

    [Theory]
    [InlineData(EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_DIRECT, "1D76300048003000", "", 8 + 3456)]
    [InlineData(EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_STORE, "1D284C8A0D30703001013140023000", "1D284C02003032", 15 + 3456 + 7)]
    [InlineData(EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_STORE2, "1D384C8A0D000030703001013140023000", "1D284C02003032", 17 + 3456 + 7)]
    [InlineData(EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_DEFINE, "1B2A214002", "1B4A18", 2 * (5 + 576 * 3 + 3))]
    public void Print_WritesImageCommandOfPrintMethod(EscPosGraphicsPrinterPrintMethod method, string header, string trailer, int length)
    {
        // Two lines: 576 x 48 dots, 3456 bytes of raster data, two 24-dot bands for ESC *.
        var document = Document(b => b.Line("{0}\n{1}", new[] { "a", "b" }));
        // LAB type, so there are no start or end bytes and the length is the image command alone;
        // for ESC * that is two bands of a 5-byte header, 576 columns of 3 bytes and a 3-byte
        // trailer.
        var bytes = new EscPosGraphicsPrinterDriver(Settings(EscPrinterControlCodeType.LAB, method)).Print(document, new TextDocumentStatus());

        Assert.Equal(length, bytes.Length);
        // In the direct header, 0x48 and 0x30 are the 72-byte row width and the 48-row height.
        Assert.Equal(Convert.FromHexString(header), bytes[..(header.Length / 2)]);
        Assert.Equal(Convert.FromHexString(trailer), bytes[^(trailer.Length / 2)..]);
    }

    [Fact]
    public void Print_Lab_SendsImageCommandsOnly()
    {
        var document = Document(b =>
        {
            b.Line("{0}", new[] { "one" });
            b.Cut();
            b.Line("{0}", new[] { "two" });
            b.CashDrawerKickout();
        });
        // In LAB mode the cut and drawer kick-out give no bytes, so the stream parses as two
        // 24-row images and nothing else.
        var bytes = new EscPosGraphicsPrinterDriver(Settings(EscPrinterControlCodeType.LAB)).Print(document, new TextDocumentStatus());

        Assert.Equal(new[] { 24, 24 }, Images(bytes).Select(image => image.Height));
    }

    [Fact]
    public void Print_DrawsTextBlackOnWhite()
    {
        var document = Document(b =>
        {
            b.Line("{0}", new[] { "WWWW" });
            b.LineFeed();
        });
        var image = Images(new EscPosGraphicsPrinterDriver(Settings(EscPrinterControlCodeType.LAB)).Print(document, new TextDocumentStatus())).Single();
        // Bit x % 8 of byte x / 8 in row y, most significant bit first, is the dot at x; a set bit
        // is black.
        bool Black(int x, int y) => (image.Data[y * RowBytes + x / 8] & 0x80 >> x % 8) != 0;

        // 48 rows: 24 for the text line and 24 for the empty line feed.
        Assert.Equal(48, image.Height);
        // Four characters of 12 dots: black inside them, white beside them and on the empty line.
        for (int cell = 0; cell < 4; cell++)
            Assert.Contains(Enumerable.Range(0, 24 * 12), i => Black(cell * 12 + i % 12, i / 12));
        // Any black dot right of the four 12-dot cells (x ≥ 48) or on the second line (y ≥ 24)
        // fails the test.
        Assert.DoesNotContain(Enumerable.Range(0, 48 * 576), i => Black(i % 576, i / 576) && (i % 576 >= 48 || i / 576 >= 24));
    }
}
