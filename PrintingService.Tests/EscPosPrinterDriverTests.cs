/*
 * Checks the byte stream of the text-mode ESC/POS driver. Expected values are written as hex, with
 * spaces that Hex strips, and compared with Convert.ToHexString of the printed bytes. Text is
 * expected in the legacy code page that the driver picks for each line, and Enc produces the same
 * bytes through .NET's encoding provider. The tests cover a full receipt, command switches in the
 * settings, code page choice and the remaining operations. Every stream opens with 1B40; under the
 * default end settings it closes with the same two commands.
 */
using System.Text;
using PrintingService.Documents;
using PrintingService.Drivers;
using PrintingService.Drivers.EscPosPrinter.Abstractions;
using Xunit;

namespace PrintingService.Tests;

public class EscPosPrinterDriverTests
{
    /// <summary>
    /// .NET Core has only a few encodings built in; registering this provider makes code pages 852,
    /// 855, 1250 and 1251 available to Enc.
    /// </summary>
    static EscPosPrinterDriverTests() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

    private static string Enc(int codePage, string text) => Convert.ToHexString(Encoding.GetEncoding(codePage).GetBytes(text));

    private static string Print(EscPosPrinterSettings settings, Action<TextDocumentBuilder> build, TextDocumentStatus? status = null)
    {
        var builder = new TextDocumentBuilder("user", "test");
        build(builder);
        return Convert.ToHexString(new EscPosPrinterDriver(settings).Print(builder.Build(), status ?? new TextDocumentStatus()));
    }

    /// <summary>
    /// Uppercases because Convert.ToHexString yields uppercase digits.
    /// </summary>
    private static string Hex(params string[] parts) => string.Concat(parts).Replace(" ", "").ToUpperInvariant();

    // Job 17: a receipt gives, in order, start, code pages, text, QR code, cut, buzzer and end.
    [Fact]
    public void Receipt_GivesTheByteStreamOfItsOperationsInOrder()
    {
        var settings = new EscPosPrinterSettings { CodePagesPreset = EscPosPrinterCodePagesPreset.GPrinter };
        var status = new TextDocumentStatus();

        var bytes = Print(settings, b =>
        {
            b.Line("{0,-10}{1,8}", new[] { "Rohlík", "2,50 Kč" });
            b.Line("{0}", new[] { "Хлеб" });
            b.Divider('=');
            b.SelectCondensedMode();
            b.Divider('-');
            b.QRCode("ABC", QRCodeAlignment.Center, 20, QRCodeModel.Model2, QRCodeCorrectionLevel.M);
            b.Cut();
        }, status);

        // Normal mode prints 48 '=' in the code page already used for Latin text; condensed mode
        // selects its page with a different number (1B7412) and prints 64 dashes.
        Assert.Equal(Hex(
            "1B40",
            "1B7436", Enc(852, "Rohlík     2,50 Kč"), "0A",
            "1B743C", Enc(855, "Хлеб"), "0A",
            "1B7436", new string('=', 48).Replace("=", "3D"), "0A",
            "1B4D01",
            "1B7412", new string('-', 64).Replace("-", "2D"), "0A",
            "1B6101 1D286B0300314132 1D286B0300314308 1D286B0300314531 1D286B0600315030 414243 1D286B0300315130 1B6100",
            "1D564100",
            "1B43040501",
            "1B40"), bytes);
        // The two text lines and the two dividers count as printed lines; all seven operations
        // count as executed.
        Assert.Equal(4, status.LinesPrinted);
        Assert.Equal(7, status.OperationsExecuted);
    }

    [Theory]
    [InlineData(false, EscPosLineFeed.CR, "0D 1B7412 2020 41 0D 0D0D")]
    [InlineData(true, EscPosLineFeed.CRLF, "0D0A 1B7412 2020 41 0D0A 1D564100 1014010004 1B43040501 0D0A0D0A 1B40")]
    public void Settings_SwitchCommandsLineFeedIndentAndFeeds(bool on, EscPosLineFeed lineFeed, string expectedAfterStart)
    {
        // Custom first: the edits then land on the custom values
        var settings = new EscPosPrinterSettings
        {
            CommandsPreset = EscPosPrinterCommandsPreset.Custom, EscCutEnabled = on, EscBuzzerEnabled = on, EscDrawerKickOutEnabled = on, EscLineFeed = lineFeed,
            EscEndPrinting = on ? "1B 40" : null!, Indent = 2, LineFeedBefore = 1, LineFeedAfter = 2
        };

        var bytes = Print(settings, b => { b.Line("{0}", new[] { "A" }); b.Cut(); b.CashDrawerKickout(); });

        // With everything off, the stream has CR feeds, the two-space indent and no cut, drawer or
        // end commands; with everything on, the cut, kick-out and closing commands appear and each
        // feed is CR LF.
        Assert.Equal(Hex("1B40", expectedAfterStart), bytes);
    }

    [Fact]
    public void CodePage_IsTheFirstThatHoldsTheLine_SelectedWhenItChanges()
    {
        var settings = new EscPosPrinterSettings { CodePagesPreset = EscPosPrinterCodePagesPreset.GPrinter };

        var bytes = Print(settings, b =>
        {
            foreach (var text in new[] { "Zażółć", "A", "Жук", "€", "Ґ€", "中" })
                b.Line("{0}", new[] { text });
            b.SelectCondensedMode();
            b.Line("{0}", new[] { "Ж" });
        });

        // "A" fits the current page, so no select is sent; "€" is in neither 852 nor 855 and goes
        // to 1250; "Ґ" needs 1251; "中" fits no page and prints as '?' in the first page; condensed
        // mode has its own select number for 855.
        Assert.Equal(Hex(
            "1B40",
            "1B7436", Enc(852, "Zażółć"), "0A", "41 0A",
            "1B743C", Enc(855, "Жук"), "0A",
            "1B7448", Enc(1250, "€"), "0A",
            "1B7449", Enc(1251, "Ґ€"), "0A",
            "1B7436 3F 0A",
            "1B4D01 1B7418", Enc(855, "Ж"), "0A",
            "1B43040501 1B40"), bytes);
    }

    [Fact]
    public void OtherOperations_GiveTheirCommands()
    {
        var settings = new EscPosPrinterSettings();

        var bytes = Print(settings, b =>
        {
            b.Logo(3);
            b.VerticalPadding(5);
            b.VerticalPadding(40);
            b.Rectangle(6, 13, 1);
            b.SelectCondensedMode();
            b.SelectNormalMode();
            b.BytesQRCode(new byte[] { 1, 2 }, QRCodeAlignment.Right, 100, QRCodeModel.Model1, QRCodeCorrectionLevel.H);
            b.Eject();
        });
        // A PrintImageOperation is built by hand, since the builder calls above do not make one.
        var image = new EscPosPrinterDriver(settings).Print(new TextDocument { Operations = { new PrintImageOperation(10, 2, new byte[] { 1, 2, 3, 4 }) } }, new TextDocumentStatus());

        // VerticalPadding 5 gives 0x28 (40) and 40 gives 0xFF, the one-byte maximum; the rectangle
        // becomes three text lines of four bytes; Right alignment gives 1B6102 and the QR data
        // bytes go out raw.
        Assert.Equal(Hex(
            "1B40",
            "1C700300",
            "1B4A28", "1B4AFF",
            "1B7412 DAC4C4BF 0A B32020B3 0A C0C4C4D9 0A",
            "1B4D01", "1B4D00",
            "1B6102 1D286B0300314131 1D286B0300314310 1D286B0300314533 1D286B0500315030 0102 1D286B0300315130 1B6100",
            "0C",
            "1B43040501 1B40"), bytes);
        // The image is sent as GS v 0 with a width of 2 bytes and a height of 2 rows, as
        // little-endian words, then its four data bytes.
        Assert.Equal(Hex("1B40 1D763000 0200 0200 01020304 1B43040501 1B40"), Convert.ToHexString(image));
    }
}
