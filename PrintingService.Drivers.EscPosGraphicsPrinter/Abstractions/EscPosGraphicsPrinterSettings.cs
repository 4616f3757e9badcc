using System.ComponentModel;
using PrintingService.Drivers.EscPosPrinter.Abstractions;

namespace PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions
{
  /// <summary>
  /// These type of printers only support a limited set of control codes.
  /// Important commands missing: "ESC ! n" - the Select Print Mode command, as well as Upside Down, Rotation, etc.
  /// Note that it doesn't indicate the Star printers must support these more popular commands - in fact, they don't.
  /// </summary>
  public enum EscPrinterControlCodeType
  {
    /// <summary>
    ///  | Most common ESC/POS control codes set.
    ///    Example: Most receipt printers.
    /// </summary>
    [Description("ESC/POS (most common)")]
    ESC_POS,

    /// <summary>
    /// Frequently used by label printers.
    /// Example: Most label printers that support ESC control codes.
    /// Important commands missing: "ESC c ..." set up paper width, ESC k - print patter, etc.
    /// </summary>
    [Description("ESC/P (label printers or similar)")]
    ESC_P,

    /// <summary>
    /// The most basic set of commands that just allows printing images
    /// as received from Marvin.Labelary API.
    /// Example: Heroku receipt printer or local Docker image. 
    /// </summary>
    [Description("LAB (for testing only)")]
    LAB
  }

  /// <summary>
  /// Each device often allows multiple methods of printing images.
  /// </summary>
  public enum EscPosGraphicsPrinterPrintMethod
  {
    [Description("Direct (GS v 0)")]
    PRINT_IMAGE_DIRECT = 0,

    [Description("Store (GS ( L)")]
    PRINT_IMAGE_STORE = 1,

    [Description("Store extended (GS 8 L)")]
    PRINT_IMAGE_STORE2 = 2,

    [Description("Define (ESC *)")]
    PRINT_IMAGE_DEFINE = 3,
  }

  /// <summary>
  /// Code page is fixed for all Graphics ESC/POS printers to code page 0 (437)
  /// and cannot be configured to other character sets and code pages.
  /// Instead, the exclusive focus is only on: Page Width, DPI and command code set.
  /// </summary>
  public enum EscPosGraphicsPrinterWidthPreset
  {
    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a defined preset.
    /// </summary>
    [Description("80mm/48chars (most common)")]
    Preset_80_48 = 1, 
    [Description("80mm/42chars")]
    Preset_80_42,

    [Description("57mm/32chars (most common)")]
    Preset_57_32,
    [Description("57mm/31chars")]
    Preset_57_31,

    /// <summary>
    /// Set to 1000, apart from the named presets, so new presets can be added before it without
    /// changing its stored value.
    /// </summary>
    [Description("Custom")]
    Custom = 1000,
  };

  /// <summary>
  /// Pre-defined command sets supported by various printers.
  /// </summary>
  public enum EscPosGraphicsPrinterCommandsPreset
  {
    [Description("Standard")]
    Standard,

    [Description("ZJiang ZJ-8330")]
    ZJiang_ZJ_8330, 

    [Description("Custom")]
    Custom = 1000,
  };

  public class EscPosGraphicsPrinterSettings : PrinterSettings
  {
    /// <summary>
    /// Each device is supposed to use a standardized set of commands.
    /// Note that some of them will still not support the more advanced commands.
    /// </summary>
    public EscPrinterControlCodeType ControlCodeType { get; set; }

    public static readonly string PRINTER_TYPE = "Marvin";

    #region Printer Hardware Settings (Width, DPI)

    /// <summary>
    /// For example: Some printers can be configured either to 42 or 48 character width
    ///   which affects the printer paper width: 42 chars = 3.5" paper width, 48 chars = 4" paper width
    /// </summary>
    private EscPosGraphicsPrinterWidthPreset _Preset = EscPosGraphicsPrinterWidthPreset.Preset_80_48;

    /// <summary>
    /// These fields are read only while Preset is Custom. They start at 0 and the enum default, so
    /// reading them before any preset switch gives zero values.
    /// </summary>
    private int _CustomPrintableCharsRegular;
    private EscPosPrinterPaperWidth _CustomPaperWidth;
    private int _CustomDpi;

    public EscPosGraphicsPrinterWidthPreset Preset

    {
      get => _Preset;
      set
      {
        if (_Preset != value)
        {
          // Assigning a non-Custom preset first, then snapshotting, makes Dpi, PaperWidth and
          // PrintableCharsRegular read the new preset's values into the custom fields, so a later
          // switch to Custom starts from them.
          if (value != EscPosGraphicsPrinterWidthPreset.Custom)
            _Preset = value;

          // When switching to Custom the snapshot runs while _Preset still holds the old preset,
          // so the custom fields keep the values of the preset being left. Moving this block
          // before or after the assignment breaks one of the two cases.
          _CustomDpi = Dpi; // Use previously selected size as a state for custom settings
          _CustomPaperWidth = PaperWidth;
          _CustomPrintableCharsRegular = PrintableCharsRegular;

          // Custom is assigned only after the snapshot; assigning it first would make the getters
          // return the custom fields themselves and nothing would be copied.
          if (value == EscPosGraphicsPrinterWidthPreset.Custom)
            _Preset = value;
        }
      }
    }

    /// <summary>
    /// Standard number of regular characters supported by the printer paper.
    /// </summary>
    public int PrintableCharsRegular
    {
      get
      {
        // Any preset not listed, including Custom, falls back to the custom field. A new named
        // preset must be added to all three switches or it will read the custom fields.
        return Preset switch
        {
          EscPosGraphicsPrinterWidthPreset.Preset_80_48 => 48,
          EscPosGraphicsPrinterWidthPreset.Preset_80_42 => 42,
          EscPosGraphicsPrinterWidthPreset.Preset_57_32 => 32,
          EscPosGraphicsPrinterWidthPreset.Preset_57_31 => 31,
          _ => _CustomPrintableCharsRegular,
        };
      }

      set
      {
        // Only a real change switches to Custom. Writing back the value a preset already gives
        // leaves that preset selected.
        if (value != PrintableCharsRegular)
        {
          // Switch before storing the new value: the Preset setter snapshots all three getters,
          // and while the old preset is still active they return preset values, which would
          // overwrite this field if it were written first.
          // No-op if Preset is already Custom, so the other two custom fields keep their values.
          Preset = EscPosGraphicsPrinterWidthPreset.Custom;
          _CustomPrintableCharsRegular = value;
        }
      }
    }

    /// <summary>
    /// Standard physical width of the paper in milimeters.
    /// </summary>
    public EscPosPrinterPaperWidth PaperWidth
    {
      get
      {
        return Preset switch
        {
          EscPosGraphicsPrinterWidthPreset.Preset_80_48 => EscPosPrinterPaperWidth.PaperWidth80mm,
          EscPosGraphicsPrinterWidthPreset.Preset_80_42 => EscPosPrinterPaperWidth.PaperWidth80mm,
          EscPosGraphicsPrinterWidthPreset.Preset_57_32 => EscPosPrinterPaperWidth.PaperWidth57mm,
          EscPosGraphicsPrinterWidthPreset.Preset_57_31 => EscPosPrinterPaperWidth.PaperWidth57mm,
          _ => _CustomPaperWidth,
        };
      }

      set
      {
        if (value != PaperWidth)
        {
          Preset = EscPosGraphicsPrinterWidthPreset.Custom;
          _CustomPaperWidth = value;
        }
      }
    }

    /// <summary>
    /// Dots Per Inch. 
    /// </summary>
    public int Dpi
    {
      get
      {
        return Preset switch
        {
          EscPosGraphicsPrinterWidthPreset.Preset_80_48 => 203,
          EscPosGraphicsPrinterWidthPreset.Preset_80_42 => 180,
          EscPosGraphicsPrinterWidthPreset.Preset_57_32 => 195,
          EscPosGraphicsPrinterWidthPreset.Preset_57_31 => 189,
          _ => _CustomDpi,
        };
      }

      set
      {
        if (value != Dpi)
        {
          Preset = EscPosGraphicsPrinterWidthPreset.Custom;
          _CustomDpi = value;
        }
      }
    }

    #endregion

    #region Printer Commands Settings

    /// <summary>
    /// The custom command fields start as null strings and zero ints until a preset switch copies
    /// values into them.
    /// </summary>
    private EscPosGraphicsPrinterCommandsPreset _CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Standard;

    private EscPosGraphicsPrinterPrintMethod _CustomPrintMethod;
    private string _CustomEscStartPrinting;
    private string _CustomEscBeforeChunk;
    private string _CustomEscAfterChunk;
    private string _CustomEscCut;
    private string _CustomEscEndPrinting;
    private string _CustomEscDrawerKickOut;
    private int _CustomChunkHeight;
    private int _CustomChunkLines;

    public EscPosGraphicsPrinterCommandsPreset CommandsPreset
    {
      get => _CommandsPreset;
      set
      {
        if (_CommandsPreset != value)
        {
          // Same order as the width preset: a named preset is applied before the snapshot, Custom
          // only after it, so the custom fields hold the values of the last named preset.
          if (value != EscPosGraphicsPrinterCommandsPreset.Custom)
            _CommandsPreset = value;

          // Use previously selected size as a state for custom settings
          _CustomPrintMethod = PrintMethod;
          // Every command getter must be copied here. A getter left out keeps a stale or default
          // custom value, such as null for the strings or 0 for the ints, once Custom is chosen.
          _CustomEscStartPrinting = EscStartPrinting;
          _CustomEscEndPrinting = EscEndPrinting;
          _CustomEscBeforeChunk = EscBeforeChunk;
          _CustomEscAfterChunk = EscAfterChunk;
          _CustomEscCut = EscCut;
          _CustomChunkHeight = ChunkHeight;
          _CustomChunkLines = ChunkLines;
          _CustomEscDrawerKickOut = EscDrawerKickOut;

          // Custom is assigned last so the copies above read the old preset rather than the custom
          // fields.
          if (value == EscPosGraphicsPrinterCommandsPreset.Custom)
            _CommandsPreset = value;
        }
      }
    }

    /// <summary>
    /// ESC/POS printers offer more alternative commands to print an image.
    /// Specific methods work better on specific models.
    /// </summary>
    public EscPosGraphicsPrinterPrintMethod PrintMethod
    {
      get
      {
        return CommandsPreset switch
        {
          EscPosGraphicsPrinterCommandsPreset.Standard => EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_DIRECT,
          EscPosGraphicsPrinterCommandsPreset.ZJiang_ZJ_8330 => EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_DIRECT,
          _ => _CustomPrintMethod,
        };
      }

      set
      {
        if (value != PrintMethod)
        {
          CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Custom;
          _CustomPrintMethod = value;
        }
      }
    }
    public string EscStartPrinting
    {
      get
      {
        // Command strings are hex byte sequences, two hex digits per byte; "1B40" is two bytes.
        return CommandsPreset switch
        {
          EscPosGraphicsPrinterCommandsPreset.Standard => "1B401B4A00", // Reset + Line feed (make sure everything is at its place before starting) 
          EscPosGraphicsPrinterCommandsPreset.ZJiang_ZJ_8330 => "1B40",

          _ => _CustomEscStartPrinting,
        };
      }

      set
      {
        if (value != EscStartPrinting)
        {
          // Written after switching to Custom; the CommandsPreset setter copies EscStartPrinting
          // from the still active preset and would otherwise overwrite this value.
          CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Custom;
          _CustomEscStartPrinting = value;
        }
      }
    }

    public string EscBeforeChunk
    {
      get
      {
        return CommandsPreset switch
        {
          EscPosGraphicsPrinterCommandsPreset.Standard => "",
          EscPosGraphicsPrinterCommandsPreset.ZJiang_ZJ_8330 => "",
          _ => _CustomEscBeforeChunk,
        };
      }

      set
      {
        if (value != EscBeforeChunk)
        {
          // Same order rule as the other setters: the preset switch first, then the custom field.
          CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Custom;
          _CustomEscBeforeChunk = value;
        }
      }
    }

    /// <summary>
    /// If line feed commands are not compatible, try disabling LF here, too
    /// </summary>
    public string EscAfterChunk
    {
      get
      {
        return CommandsPreset switch
        {
          EscPosGraphicsPrinterCommandsPreset.Standard => "1B4A00", // LineFeed + Zero line feed
          EscPosGraphicsPrinterCommandsPreset.ZJiang_ZJ_8330 => "1B4A15",
          _ => _CustomEscAfterChunk,
        };
      }

      set
      {
        if (value != EscAfterChunk)
        {
          CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Custom;
          _CustomEscAfterChunk = value;
        }
      }
    }

    public string EscCut
    {
      get
      {
        // The ZJiang sequence resets, feeds paper four times and then cuts; per the note, the cut
        // is required so the next receipt does not print over this one.
        return CommandsPreset switch
        {
          EscPosGraphicsPrinterCommandsPreset.Standard => "1D564100",
          EscPosGraphicsPrinterCommandsPreset.ZJiang_ZJ_8330 => "1b401b4a501b4a501b4a501b4a501d5601", // ESC @, ESC J n move 80, 80, 80, 80, GS V1 - cut (must cut, because otherwise the next receipt prints on top), is not cutting

          _ => _CustomEscCut,
        };
      }

      set
      {
        // Comparison is ordinal string equality, so "1b40" and "1B40" count as different and a
        // case change alone switches to Custom.
        if (value != EscCut)
        {
          CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Custom;
          _CustomEscCut = value;
        }
      }
    }

    public string EscEndPrinting
    {
      get
      {
        return CommandsPreset switch
        {
          EscPosGraphicsPrinterCommandsPreset.Standard => "1B4A001B40",
          EscPosGraphicsPrinterCommandsPreset.ZJiang_ZJ_8330 => "1b401b721d541b40",  // ESC @, ESC r n, GS T n, ESC @
          _ => _CustomEscEndPrinting,
        };
      }

      set
      {
        if (value != EscEndPrinting)
        {
          CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Custom;
          _CustomEscEndPrinting = value;
        }
      }
    }

    public string EscDrawerKickOut
    {
      get
      {
        return CommandsPreset switch
        {
          EscPosGraphicsPrinterCommandsPreset.Standard => "",
          EscPosGraphicsPrinterCommandsPreset.ZJiang_ZJ_8330 => "",
          _ => _CustomEscDrawerKickOut,
        };
      }

      set
      {
        if (value != EscDrawerKickOut)
        {
          CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Custom;
          _CustomEscDrawerKickOut = value;
        }
      }
    }

    /// <summary>
    /// ESC/POS printers can print up to 24 vertical dots only.
    /// </summary>
    public int ChunkHeight
    {
      get
      {
        // Chunk height is in vertical dots per image band; both named presets use the 24-dot limit
        // noted above.
        return CommandsPreset switch
        {
          EscPosGraphicsPrinterCommandsPreset.Standard => 24,
          EscPosGraphicsPrinterCommandsPreset.ZJiang_ZJ_8330 => 24,
          _ => _CustomChunkHeight,
        };
      }

      set
      {
        if (value != ChunkHeight)
        {
          CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Custom;
          _CustomChunkHeight = value;
        }
      }
    }

    public int ChunkLines
    {
      get
      {
        // Both named presets use the same value; only Custom can change it.
        return CommandsPreset switch
        {
          EscPosGraphicsPrinterCommandsPreset.Standard => 20,
          EscPosGraphicsPrinterCommandsPreset.ZJiang_ZJ_8330 => 20,
          _ => _CustomChunkLines,
        };
      }

      set
      {
        if (value != ChunkLines)
        {
          CommandsPreset = EscPosGraphicsPrinterCommandsPreset.Custom;
          _CustomChunkLines = value;
        }
      }
    }

    #endregion

    public int WidthInPixels
    { 
      // Assumes 12 pixels per character regardless of Dpi or PaperWidth: 48 chars gives 576 px, 42
      // gives 504, 32 gives 384, 31 gives 372.
      get { return PrintableCharsRegular * 12; }
    }

    /// <summary>
    /// These two counts sit outside both presets, so changing them never switches a preset to
    /// Custom.
    /// </summary>
    public int LineFeedBefore { get; set; }
    public int LineFeedAfter { get; set; }

    /// <summary>
    /// Initialised so PortSettings is not null on a new instance.
    /// </summary>
    public PrinterPortSettings PortSettings { get; set; } = new PrinterPortSettings();

    public override string PrinterType { get { return PRINTER_TYPE; } }
  }
}
