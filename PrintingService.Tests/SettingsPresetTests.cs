/*
 * Unit tests for how settings objects keep their presets in step with individual values. Choosing
 * a named width, commands or code-pages preset fills in its values, and editing any one of those
 * values afterwards switches the preset to Custom while keeping the values as they are. Check runs
 * this pattern for each settings type, and a separate test does the same for USB port presets. The
 * expected arrays list the exact values each named preset is required to produce.
 */
using PrintingService.Drivers;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using PrintingService.Drivers.EscPosPrinter.Abstractions;
using Xunit;

namespace PrintingService.Tests;

public class SettingsPresetTests
{
    /// <summary>
    /// Short names for the two paper widths used in the expected arrays.
    /// </summary>
    const EscPosPrinterPaperWidth W80 = EscPosPrinterPaperWidth.PaperWidth80mm, W57 = EscPosPrinterPaperWidth.PaperWidth57mm;

    /// <summary>
    /// Checks the named preset's values, then applies each edit in turn: the preset reads Custom, the
    /// edited value reads back and every other value, earlier edits included, stays.
    /// </summary>
    static void Check<T>(T s, Func<T, object> preset, Func<T, object?[]> read, object?[] expected, params (Action<T> edit, int at, object value)[] edits)
    {
        // expected holds the preset's values in the same order that read returns them.
        Assert.Equal(expected, read(s));
        // Before any edit, the settings must still report their named preset.
        Assert.NotEqual("Custom", preset(s).ToString());
        foreach (var (edit, at, value) in edits)
        {
            edit(s);
            // expected is changed in place, so each later comparison also covers earlier edits.
            // For example, the first test goes from [W57, 32, 42] to [W57, 50, 42], then to [W80,
            // 50, 42].
            expected[at] = value;
            Assert.Equal("Custom", preset(s).ToString());
            Assert.Equal(expected, read(s));
        }
    }

    [Fact]
    public void EscPosWidthEditSwitchesToCustomAndKeepsValues() =>
        Check(new EscPosPrinterSettings { WidthPreset = EscPosPrinterWidthPreset.Preset_57_32 }, s => s.WidthPreset,
            s => [s.PaperWidth, s.PrintableCharsRegular, s.PrintableCharsCondensed], [W57, 32, 42],
            (s => s.PrintableCharsRegular = 50, 1, 50), (s => s.PaperWidth = W80, 0, W80));

    [Fact]
    public void EscPosCommandsEditSwitchesToCustomAndKeepsValues()
    {
        // Only the start of the default QR command is pinned here; the full default string then
        // serves as its own expected value.
        var qr = new EscPosPrinterSettings().EscQrCode;
        Assert.StartsWith("1b61{alignment}", qr);
        Check(new EscPosPrinterSettings(), s => s.CommandsPreset,
            s => [s.EscStartPrinting, s.EscPrintLogo, s.EscCutEnabled, s.EscCut, s.EscBuzzerEnabled, s.EscBuzzer, s.EscSelectCondensedMode,
                s.EscSelectRegularMode, s.EscLineFeed, s.EscEndPrinting, s.EscDrawerKickOutEnabled, s.EscDrawerKickOut, s.EscQrCode],
            ["1B40", "1C70{index}00", true, "1D564100", true, "1B43040501", "1B4D01", "1B4D00", EscPosLineFeed.LF, "1B40", false, "1014010004", qr],
            (s => s.EscCutEnabled = false, 2, false), (s => s.EscLineFeed = EscPosLineFeed.CRLF, 8, EscPosLineFeed.CRLF));
    }

    [Fact]
    public void EscPosCodePagesEditSwitchesToCustomAndKeepsValues() =>
        Check(new EscPosPrinterSettings { CodePagesPreset = EscPosPrinterCodePagesPreset.GPrinter }, s => s.CodePagesPreset,
            s => [s.CpBoxDrawing_Regular, s.CpBoxDrawing_Condensed, s.Cp852_Regular, s.Cp855_Regular, s.Cp1250_Regular, s.Cp1251_Regular,
                s.Cp852_Condensed, s.Cp855_Condensed, s.Cp1250_Condensed, s.Cp1251_Condensed],
            [0x36, 0x36, 0x36, 0x3C, 0x48, 0x49, 0x12, 0x18, 0x48, 0x49],
            (s => s.Cp852_Regular = 7, 2, 7), (s => s.Cp1251_Condensed = 9, 9, 9));

    [Fact]
    public void MarvinWidthEditSwitchesToCustomAndKeepsValues() =>
        Check(new EscPosGraphicsPrinterSettings { Preset = EscPosGraphicsPrinterWidthPreset.Preset_57_32 }, s => s.Preset,
            s => [s.PaperWidth, s.PrintableCharsRegular, s.Dpi], [W57, 32, 195],
            (s => s.Dpi = 300, 2, 300), (s => s.PrintableCharsRegular = 40, 1, 40));

    [Fact]
    public void MarvinCommandsEditSwitchesToCustomAndKeepsValues() =>
        Check(new EscPosGraphicsPrinterSettings { CommandsPreset = EscPosGraphicsPrinterCommandsPreset.ZJiang_ZJ_8330 }, s => s.CommandsPreset,
            s => [s.PrintMethod, s.EscStartPrinting, s.EscBeforeChunk, s.EscAfterChunk, s.EscCut, s.EscEndPrinting, s.EscDrawerKickOut, s.ChunkHeight, s.ChunkLines],
            [EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_DIRECT, "1B40", "", "1B4A15", "1b401b4a501b4a501b4a501b4a501d5601", "1b401b721d541b40", "", 24, 20],
            (s => s.ChunkLines = 10, 8, 10), (s => s.PrintMethod = EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_STORE, 0, EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_STORE));

    [Fact]
    public void UsbPresetsSetGuidAndSuffixAndCustomKeepsThem()
    {
        // Each named USB type sets both the class GUID and the name suffix; the UsbPrintingSupport
        // type sets an empty suffix.
        var s = new UsbPortSettings { UsbType = UsbPortType.EpsonTM };
        Assert.Equal(("{5DD901C0-BCF4-11D1-9738-008029E6A5B3}", "\\TM"), (s.ClassGuid, s.NameSuffix));
        s.UsbType = UsbPortType.UsbPrintingSupport;
        Assert.Equal(("{28D78FAD-5A12-11D1-AE5B-0000F803A8C2}", ""), (s.ClassGuid, s.NameSuffix));
        s.ClassGuid = "{X}";
        s.NameSuffix = "\\Y";
        // Switching to Custom keeps whatever GUID and suffix were set by hand.
        s.UsbType = UsbPortType.Custom;
        Assert.Equal(("{X}", "\\Y"), (s.ClassGuid, s.NameSuffix));
    }
}
