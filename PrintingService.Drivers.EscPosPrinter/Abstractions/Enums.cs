using System.Runtime.CompilerServices;

namespace PrintingService.Drivers.EscPosPrinter.Abstractions
{
    using System.ComponentModel;

    /// <summary>
    /// Predefined width presets.
    /// </summary>
    public enum EscPosPrinterWidthPreset
    {
        /// <summary>
        /// 80mm width with 48 visible standard chars.
        /// </summary>
        [Description("80mm/48chars (most common)")]
        Preset_80_48 = 1,

        /// <summary>
        /// 80mm width with 42 visible standard chars.
        /// </summary>
        [Description("80mm/42chars")]
        Preset_80_42 = 2,

        /// <summary>
        /// 57mm width with 32 visible standard chars.
        /// </summary>
        [Description("57mm/32chars (most common)")]
        Preset_57_32 = 3,

        /// <summary>
        /// 57mm width with 31 visible standard chars.
        /// </summary>
        [Description("57mm/31chars")]
        Preset_57_31 = 4,

        /// <summary>
        /// Customize paper width and number of visible printable chars.
        /// </summary>
        [Description("Custom")]
        Custom = 1000
    }

    /// <summary>
    /// Printer paper width.
    /// </summary>
    public enum EscPosPrinterPaperWidth
    {
        /// <summary>
        /// 80mm width paper.
        /// </summary>
        [Description("80mm")]
        PaperWidth80mm = 0,

        /// <summary>
        /// 57mm width paper.
        /// </summary>
        [Description("57mm")]
        PaperWidth57mm = 1
    }

    /// <summary>
    /// Printer model.
    /// </summary>
    public enum EscPosPrinterModel
    {
        /// <summary>
        /// No model, custom configuration.
        /// </summary>
        Custom = 0,

        /// <summary>
        /// Birch A5 printer model.
        /// </summary>
        BirchA5 = 1,

        /// <summary>
        /// Epson TM-88IV/V printer model.
        /// </summary>
        EpsonTM88 = 2,

        /// <summary>
        /// Sunmi printer.
        /// </summary>
        Sunmi = 3,

        /// <summary>
        /// Gprinter 80300-II printer model.
        /// </summary>
        Gprinter80300II = 4
    }

    /// <summary>
    /// Printer ESC codes preset.
    /// </summary>
    public enum EscPosPrinterCommandsPreset
    {
        /// <summary>
        /// Standard ESC codes (most common).
        /// </summary>
        [Description("Standard")]
        Standard = 0,

        /// <summary>
        /// ESC codes customized by user.
        /// </summary>
        [Description("Custom")]
        Custom = 1000
    }

    /// <summary>
    /// Line feed ESC code to use when executing the standard "LF" command.
    /// </summary>
    public enum EscPosLineFeed
    {
        /// <summary>
        /// Carriage return character 0x0D.
        /// </summary>
        [Description("CR")]
        CR = 1,

        /// <summary>
        /// Carriage return + line feed 0x0D 0x0A.
        /// </summary>
        [Description("CRLF")]
        CRLF = 2,

        /// <summary>
        /// Line feed character 0x0A (Usually used).
        /// </summary>
        [Description("LF")]
        LF = 3
    }

    /// <summary>
    /// Predefined code pages.
    /// </summary>
    public enum EscPosPrinterCodePagesPreset
    {
        /// <summary>
        /// Epson TM-88IV/V printer model.
        /// </summary>
        [Description("Epson TM")]
        EpsonTm = 0,

        /// <summary>
        /// Gprinter 80300-II printer model.
        /// </summary>
        [Description("GPrinter")]
        GPrinter = 1,

        /// <summary>
        /// Birch A5 printer model.
        /// </summary>
        [Description("Birch")]
        Birch = 2,

        /// <summary>
        /// Code pages customized by user.
        /// </summary>
        [Description("Custom")]
        Custom = 1000,
    }
}
