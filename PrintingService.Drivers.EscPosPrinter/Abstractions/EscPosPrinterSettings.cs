namespace PrintingService.Drivers.EscPosPrinter.Abstractions
{
    /// <summary>
    /// ESC/POS printer settings.
    /// </summary>
    public class EscPosPrinterSettings : PrinterSettings
    {
        /// <summary>
        /// Printer type name
        /// </summary>
        public static readonly string PRINTER_TYPE = "EscPos";


        /// <inheritdoc/>
        public override string PrinterType => PRINTER_TYPE;
    
        /// <summary>
        /// Predefined width preset.
        /// </summary>
        private EscPosPrinterWidthPreset _Preset = EscPosPrinterWidthPreset.Preset_80_48;
        /// <summary>
        /// Width Preset Preset
        /// </summary>
        public EscPosPrinterWidthPreset WidthPreset
        {
            get => _Preset;
            set
            {
                // Assigning the current preset again does nothing, so the custom values below are
                // not re-captured.
                if (_Preset != value)
                {
                    // A fixed preset is stored before the snapshot below, so the custom fields
                    // take that preset's numbers. A later switch to Custom then starts from them
                    // rather than from stale or zero values.
                    if (value != EscPosPrinterWidthPreset.Custom)
                    {
                        _Preset = value;
                    }

                    // The snapshot reads through the public getters. For a fixed preset these give
                    // the preset's values; when the old preset was already Custom they give the
                    // custom fields back unchanged.
                    _CustomPaperWidth = PaperWidth;
                    _CustomPrintableCharsRegular = PrintableCharsRegular;
                    _CustomPrintableCharsCondensed = PrintableCharsCondensed;

                    // Custom is stored only after the snapshot. While the getters still see the
                    // old preset, they capture its width and char counts into the custom fields.
                    // Storing Custom first would make the getters return the custom fields and
                    // copy them onto themselves.
                    if (value == EscPosPrinterWidthPreset.Custom)
                    {
                        _Preset = value;
                    }
                }
            }
        }

        /// <summary>
        /// Custom number of printable chars using regular (standard) character width.
        /// </summary>
        private int _CustomPrintableCharsRegular;

        /// <summary>
        /// Number of printable chars using regular (standard) character width.
        /// </summary>
        public int PrintableCharsRegular
        {
            get
            {
                // Every fixed preset maps to a constant; only Custom, or any undefined enum value,
                // falls through to the stored custom count. For example, Preset_57_32 always gives
                // 32, whatever was assigned before.
                return WidthPreset switch
                {
                    EscPosPrinterWidthPreset.Preset_80_48 => 48,
                    EscPosPrinterWidthPreset.Preset_80_42 => 42,
                    EscPosPrinterWidthPreset.Preset_57_32 => 32,
                    EscPosPrinterWidthPreset.Preset_57_31 => 31,
                    _ => _CustomPrintableCharsRegular,
                };
            }
            set
            {
                // The comparison is against the effective value, not the stored field. Assigning
                // 48 while Preset_80_48 is active changes nothing and keeps the preset.
                if (value != PrintableCharsRegular)
                {
                    // Any real change moves the width preset to Custom, because a fixed preset
                    // would keep returning its constant and hide the new count.
                    WidthPreset = EscPosPrinterWidthPreset.Custom;
                    _CustomPrintableCharsRegular = value;
                }
            }
        }

        /// <summary>
        /// Custom number of printable chars using condensed mode character width.
        /// </summary>
        private int _CustomPrintableCharsCondensed;

        /// <summary>
        /// Number of printable chars using condensed mode character width (smaller chars).
        /// </summary>
        public int PrintableCharsCondensed
        {
            get
            {
                // Condensed counts are fixed per preset in the same way as the regular counts: 64,
                // 56, 42 and 41 for the four presets, in enum order.
                return WidthPreset switch
                {
                    EscPosPrinterWidthPreset.Preset_80_48 => 64,
                    EscPosPrinterWidthPreset.Preset_80_42 => 56,
                    EscPosPrinterWidthPreset.Preset_57_32 => 42,
                    EscPosPrinterWidthPreset.Preset_57_31 => 41,
                    _ => _CustomPrintableCharsCondensed,
                };
            }
            set
            {
                // Equal to the effective value means no change and no switch to Custom.
                if (value != PrintableCharsCondensed)
                {
                    WidthPreset = EscPosPrinterWidthPreset.Custom;
                    _CustomPrintableCharsCondensed = value;
                }
            }
        }

        /// <summary>
        /// The printers paper width in the preset that was selected.
        /// </summary>
        private EscPosPrinterPaperWidth _CustomPaperWidth;

        /// <summary>
        /// Paper width.
        /// </summary>
        public EscPosPrinterPaperWidth PaperWidth
        {
            get
            {
                // Both 80mm presets map to 80mm paper and both 57mm presets to 57mm paper. Only
                // Custom reads the stored width.
                return WidthPreset switch
                {
                    EscPosPrinterWidthPreset.Preset_80_48 => EscPosPrinterPaperWidth.PaperWidth80mm,
                    EscPosPrinterWidthPreset.Preset_80_42 => EscPosPrinterPaperWidth.PaperWidth80mm,
                    EscPosPrinterWidthPreset.Preset_57_32 => EscPosPrinterPaperWidth.PaperWidth57mm,
                    EscPosPrinterWidthPreset.Preset_57_31 => EscPosPrinterPaperWidth.PaperWidth57mm,
                    _ => _CustomPaperWidth,
                };
            }
            set
            {
                // Assigning the width the preset already implies keeps the preset. Any other width
                // forces Custom.
                if (value != PaperWidth)
                {
                    WidthPreset = EscPosPrinterWidthPreset.Custom;
                    _CustomPaperWidth = value;
                }
            }
        }

        /// <summary>
        /// Commands preset
        /// </summary>
        private EscPosPrinterCommandsPreset _CommandsPreset;

        /// <summary>
        /// Gets or sets Commands Preset
        /// </summary>
        public EscPosPrinterCommandsPreset CommandsPreset
        {
            get
            {
                return _CommandsPreset;
            }
            set
            {
                // This mirrors WidthPreset. Re-assigning the same preset is a no-op, and the order
                // below decides which values end up in the custom fields.
                if (_CommandsPreset != value)
                {
                    // A non-custom preset is stored first, so the snapshot records that preset's
                    // commands as the starting custom values.
                    if (value != EscPosPrinterCommandsPreset.Custom)
                    {
                        _CommandsPreset = value;
                    }

                    // These getters still see the old preset when switching to Custom, so the
                    // commands in effect just before the switch are copied into the custom fields.
                    _CustomEscStartPrinting = EscStartPrinting;
                    _CustomEscPrintLogo = EscPrintLogo;
                    _CustomEscEndPrinting = EscEndPrinting;
                    _CustomEscSelectCondensedMode = EscSelectCondensedMode;
                    _CustomEscSelectRegularMode = EscSelectRegularMode;
                    _CustomEscLineFeed = EscLineFeed;

                    _CustomEscCutEnabled = EscCutEnabled;
                    _CustomEscCut = EscCut;
                    _CustomEscBuzzerEnabled = EscBuzzerEnabled;
                    _CustomEscBuzzer = EscBuzzer;
                    _CustomEscDrawerKickOutEnabled = EscDrawerKickOutEnabled;
                    _CustomEscDrawerKickOut = EscDrawerKickOut;
                    _CustomEscQrCode = EscQrCode;

                    // Custom is stored last. Storing it first would make each getter return its
                    // own custom field, and the snapshot would copy nothing new.
                    if (value == EscPosPrinterCommandsPreset.Custom)
                    {
                        _CommandsPreset = value;
                    }
                }
            }
        }

        /// <summary>
        /// Custom ESC/POS command to start printing (POS_Reset).
        /// </summary>
        private string _CustomEscStartPrinting;

        /// <summary>
        /// Gets or sets custom ESC/POS command to start printing (POS_Reset).
        /// </summary>
        public string EscStartPrinting
        {
            get
            {
                // Under Standard the command is a fixed hex string. Under Custom, or any other
                // enum value, it is whatever was stored, which may be null if it was never set or
                // captured.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => "1B40",
                    _ => _CustomEscStartPrinting,
                };
            }
            set
            {
                // String comparison here is by value, so assigning the same hex text as the
                // Standard command does not leave the preset.
                if (value != EscStartPrinting)
                {
                    // The command preset is changed as a whole. Editing one command moves every
                    // command getter off the Standard constants onto their custom fields.
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscStartPrinting = value;
                }
            }
        }
        /// <summary>
        /// Custom ESC/POS command to print logo by index. ( logo pictures must be pre-saved into NV memory).
        /// </summary>
        private string _CustomEscPrintLogo;

        /// <summary>
        /// Gets or sets custom ESC/POS command to print logo by index. ( logo pictures must be pre-saved into NV memory).
        /// </summary>
        public string EscPrintLogo
        {
            get
            {
                // The Standard command keeps the "{index}" placeholder as literal text.
                // Substituting the logo index is left to whoever consumes this string.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => "1C70{index}00",
                    _ => _CustomEscPrintLogo,
                };
            }
            set
            {
                // As with the other commands, only a value different from the effective one
                // switches the command preset to Custom.
                if (value != EscPrintLogo)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscPrintLogo = value;
                }
            }
        }

        /// <summary>
        /// Custom ESC/POS command to perform the cut of the paper.
        /// </summary>
        private bool _CustomEscCutEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether custom ESC/POS command to perform the cut of the paper is enabled.
        /// </summary>
        public bool EscCutEnabled
        {
            get
            {
                // Under Standard the cut is always enabled. Disabling it therefore requires the
                // command preset to move to Custom.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => true,
                    _ => _CustomEscCutEnabled,
                };
            }
            set
            {
                // Setting false while Standard is active differs from the constant true, so the
                // preset switches to Custom.
                if (value != EscCutEnabled)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscCutEnabled = value;
                }
            }
        }

        /// <summary>
        /// Custom ESC/POS command to perform the cut of the paper.
        /// </summary>
        private string _CustomEscCut;

        /// <summary>
        /// Gets or sets custom ESC/POS command to perform the cut of the paper.
        /// </summary>
        public string EscCut
        {
            get
            {
                // The Standard cut command is fixed text. Custom returns the stored string
                // unchanged.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => "1D564100",
                    _ => _CustomEscCut,
                };
            }
            set
            {
                if (value != EscCut)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscCut = value;
                }
            }
        }

        /// <summary>
        /// Custom ESC/POS command of the buzzer enabled.
        /// </summary>
        private bool _CustomEscBuzzerEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether custom ESC/POS command of the buzzer enabled is enabled.
        /// </summary>
        public bool EscBuzzerEnabled
        {
            get
            {
                // Under Standard the buzzer is always on. Turning it off moves the command preset
                // to Custom.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => true,
                    _ => _CustomEscBuzzerEnabled,
                };
            }
            set
            {
                if (value != EscBuzzerEnabled)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscBuzzerEnabled = value;
                }
            }
        }

        /// <summary>
        /// Custom ESC/POS command of the buzzer.
        /// </summary>
        private string _CustomEscBuzzer;

        /// <summary>
        /// Gets or sets custom ESC/POS command of the buzzer.
        /// </summary>
        public string EscBuzzer
        {
            get
            {
                // The Standard buzzer command is returned as fixed hex text.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => "1B43040501",
                    _ => _CustomEscBuzzer,
                };
            }
            set
            {
                if (value != EscBuzzer)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscBuzzer = value;
                }
            }
        }


        /// <summary>
        /// Sets to condensed character mode (smaller chars).
        ///<para>1B4D 01</para>
        ///<para>Writing to NVRAM</para>
        /// </summary>
        private string _CustomEscSelectCondensedMode;

        /// <summary>
        /// Gets or sets sets to condensed character mode (smaller chars)
        /// <para>1B4D 01</para>
        /// <para>Writing to NVRAM</para>.
        /// </summary>
        public string EscSelectCondensedMode
        {
            get
            {
                // Condensed and regular mode commands are separate settings. Under Standard they
                // are the fixed strings shown in the summary.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => "1B4D01",
                    _ => _CustomEscSelectCondensedMode,
                };
            }
            set
            {
                if (value != EscSelectCondensedMode)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscSelectCondensedMode = value;
                }
            }
        }


        /// <summary>
        /// Sets to standard character mode.
        ///<para>1B4D 00</para>
        ///<para>Writing to NVRAM</para>
        /// </summary>
        private string _CustomEscSelectRegularMode;

        /// <summary>
        /// Gets or sets sets to standard character mode.
        /// <para>1B4D 00</para>
        /// <para>Writing to NVRAM</para>.
        /// </summary>
        public string EscSelectRegularMode
        {
            get
            {
                // The Standard regular-mode command is returned as fixed hex text.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => "1B4D00",
                    _ => _CustomEscSelectRegularMode,
                };
            }
            set
            {
                if (value != EscSelectRegularMode)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscSelectRegularMode = value;
                }
            }
        }

        /// <summary>Custom Line Feed ESC/POS tag/param to use when executing the standard LF command.
        /// </summary>
        private EscPosLineFeed _CustomEscLineFeed { get; set; }


        /// <summary>
        /// Gets or sets Line Feed ESC/POS tag/param to use when executing the standard "LF" command.
        /// </summary>
        public EscPosLineFeed EscLineFeed
        {
            get
            {
                // Standard always uses LF. CR or CRLF can only take effect once the command preset
                // is Custom.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => EscPosLineFeed.LF,
                    _ => _CustomEscLineFeed,
                };
            }
            set
            {
                // Changing the line feed is a command change like the hex strings, so it also
                // moves the whole command preset to Custom.
                if (value != EscLineFeed)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscLineFeed = value;
                }
            }
        }

        /// <summary>
        /// Custom ESC/POS command to end printing (POS_Reset).
        /// </summary>
        private string _CustomEscEndPrinting;

        /// <summary>
        /// Gets or sets custom ESC/POS command to end printing (POS_Reset).
        /// </summary>
        public string EscEndPrinting
        {
            get
            {
                // Under Standard the end command is the same text as the start command.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => "1B40",
                    _ => _CustomEscEndPrinting,
                };
            }
            set
            {
                if (value != EscEndPrinting)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscEndPrinting = value;
                }
            }
        }

        /// <summary>
        /// Custom ESC/POS command of the drawer kick out enabled.
        /// </summary>
        private bool _CustomEscDrawerKickOutEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether custom ESC/POS command of the drawer kick out enabled is enabled.
        /// </summary>
        public bool EscDrawerKickOutEnabled
        {
            get
            {
                // Unlike the cut and the buzzer, the drawer kick-out is off under Standard.
                // Enabling it moves the command preset to Custom.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => false,
                    _ => _CustomEscDrawerKickOutEnabled,
                };
            }
            set
            {
                if (value != EscDrawerKickOutEnabled)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscDrawerKickOutEnabled = value;
                }
            }
        }

        /// <summary>
        /// Custom ESC/POS command of the drawer kick out.
        /// </summary>
        private string _CustomEscDrawerKickOut;

        /// <summary>
        /// Gets or sets custom ESC/POS command of the drawer kick out.
        /// </summary>
        public string EscDrawerKickOut
        {
            get
            {
                // The Standard drawer command is returned as fixed hex text.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => "1014010004",
                    _ => _CustomEscDrawerKickOut,
                };
            }
            set
            {
                if (value != EscDrawerKickOut)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscDrawerKickOut = value;
                }
            }
        }
        /// <summary>
        /// Custom ESC/POS command to print QR code.
        /// </summary>
        private string _CustomEscQrCode;

        /// <summary>
        /// Gets or sets custom ESC/POS command to print QR code.
        /// </summary>
        public string EscQrCode
        {
            get
            {
                // The Standard QR command is a template with placeholders in braces and
                // space-separated segments. The placeholders are filled by whoever consumes it.
                return CommandsPreset switch
                {
                    EscPosPrinterCommandsPreset.Standard => 
                        "1b61{alignment}"
                        + " 1d286b03003141{model + 48}"
                        + " 1d286B03003143{moduleSize}"
                        + " 1d286B03003145{correctionLevel + 47}"
                        + " 1d286B{(data.Length + 3) % 256}{(data.Length + 3) / 256}315030{data}"
                        + " 1d286b0300315130"
                        + " 1b6100",
                    _ => _CustomEscQrCode,
                };
            }
            set
            {
                // A custom QR template replaces the whole multi-segment string. Any change here
                // moves every command to Custom.
                if (value != EscQrCode)
                {
                    CommandsPreset = EscPosPrinterCommandsPreset.Custom;
                    _CustomEscQrCode = value;
                }
            }
        }

        /// <summary>
        /// Number of lines to feed before starting to send characters to be printed.
        /// </summary>
        public int LineFeedBefore { get; set; }

        /// <summary>
        /// Number of lines to feed after finishing printing all the chars.
        /// </summary>
        public int LineFeedAfter { get; set; }


        /// <summary>
        /// Indent is only supported for receipts, and some max indent limit may exist.
        ///<br/>Default argument value is null (no indent).
        /// </summary>
        public int? Indent { get; set; }

        /// <summary>
        /// The printers code page in the preset that was selected.
        /// </summary>
        private EscPosPrinterCodePagesPreset _CodePagesPreset;

        /// <summary>
        /// Code pages preset.
        /// </summary>
        public EscPosPrinterCodePagesPreset CodePagesPreset
        {
            get => _CodePagesPreset;
            set
            {
                // Same pattern as the other presets. A repeated assignment is ignored, and the
                // store-then-snapshot order decides what the custom code page fields receive.
                if (_CodePagesPreset != value)
                {
                    // A fixed code page preset is stored before the snapshot, so the custom fields
                    // start from that preset's numbers.
                    if (value != EscPosPrinterCodePagesPreset.Custom)
                    {
                        _CodePagesPreset = value;
                    }

                    // While switching to Custom, these getters still see the old preset, so its
                    // code page numbers become the custom values.
                    _Custom_CpBoxDrawing_Regular = CpBoxDrawing_Regular;
                    _Custom_CpBoxDrawing_Condensed = CpBoxDrawing_Condensed;
                    _Custom_Cp852_Regular = Cp852_Regular;
                    _Custom_Cp855_Regular = Cp855_Regular;
                    _Custom_Cp1250_Regular = Cp1250_Regular;
                    _Custom_Cp1251_Regular = Cp1251_Regular;

                    _Custom_Cp852_Condensed = Cp852_Condensed;
                    _Custom_Cp855_Condensed = Cp855_Condensed;
                    _Custom_Cp1250_Condensed = Cp1250_Condensed;
                    _Custom_Cp1251_Condensed = Cp1251_Condensed;

                    // Custom is stored only after the snapshot for the same reason as in the other
                    // preset setters.
                    if (value == EscPosPrinterCodePagesPreset.Custom)
                    {
                        _CodePagesPreset = value;
                    }
                }
            }
        }

        /// <summary>
        /// Box drawing chars codepage in regular (non-condensed mode).
        /// </summary>
        public int _Custom_CpBoxDrawing_Regular;

        /// <summary>
        /// Gets or sets Box drawing chars codepage in regular (non-condensed mode).
        /// </summary>
        public int CpBoxDrawing_Regular
        {
            get
            {
                // Each fixed preset gives a constant code page number, with the decimal
                // equivalents noted beside them. Only Custom reads the public backing field.
                return CodePagesPreset switch
                {
                    EscPosPrinterCodePagesPreset.EpsonTm => 0x12,    //18
                    EscPosPrinterCodePagesPreset.GPrinter => 0x36,   //54
                    EscPosPrinterCodePagesPreset.Birch => 0x20,      //32
                    _ => _Custom_CpBoxDrawing_Regular,
                };
            }
            set
            {
                // Assigning the number the preset already gives keeps the preset. Any other number
                // moves all code pages to Custom.
                if (value != CpBoxDrawing_Regular)
                {
                    CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
                    _Custom_CpBoxDrawing_Regular = value;
                }
            }
        }

        /// <summary>
        /// Box drawing chars codepage in condensed mode.
        /// </summary>
        public int _Custom_CpBoxDrawing_Condensed;

        /// <summary>
        /// Gets or sets Box drawing chars codepage in condensed mode.
        /// </summary>
        public int CpBoxDrawing_Condensed
        {
            get
            {
                // The condensed box-drawing numbers equal the regular ones for every fixed preset.
                return CodePagesPreset switch
                {
                    EscPosPrinterCodePagesPreset.EpsonTm => 0x12,
                    EscPosPrinterCodePagesPreset.GPrinter => 0x36,
                    EscPosPrinterCodePagesPreset.Birch => 0x20,
                    _ => _Custom_CpBoxDrawing_Condensed,
                };
            }
            set
            {
                // A different number switches the code page preset to Custom.
                if (value != CpBoxDrawing_Condensed)
                {
                    CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
                    _Custom_CpBoxDrawing_Condensed = value;
                }
            }
        }

        /// <summary>
        /// Central European codepage in regular (non-condensed mode).
        /// </summary>
        public int _Custom_Cp852_Regular;

        /// <summary>
        /// Gets or sets Central European codepage in regular (non-condensed mode).
        /// </summary>
        public int Cp852_Regular
        {
            get
            {
                // For every fixed preset this returns the same number as CpBoxDrawing_Regular.
                return CodePagesPreset switch
                {
                    EscPosPrinterCodePagesPreset.EpsonTm => 0x12,
                    EscPosPrinterCodePagesPreset.GPrinter => 0x36,
                    EscPosPrinterCodePagesPreset.Birch => 0x20,
                    _ => _Custom_Cp852_Regular,
                };
            }
            set
            {
                if (value != Cp852_Regular)
                {
                    CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
                    _Custom_Cp852_Regular = value;
                }
            }
        }

        /// <summary>
        /// Cyrillic#2 codepage in regular (non-condensed mode).
        /// </summary>
        public int _Custom_Cp855_Regular;

        /// <summary>
        /// Gets or sets Cyrillic#2 codepage in regular (non-condensed mode).
        /// </summary>
        public int Cp855_Regular
        {
            get
            {
                // The code page numbers differ per preset. Only Custom, or an undefined enum
                // value, uses the stored field.
                return CodePagesPreset switch
                {
                    EscPosPrinterCodePagesPreset.EpsonTm => 0x22,
                    EscPosPrinterCodePagesPreset.GPrinter => 0x3C,
                    EscPosPrinterCodePagesPreset.Birch => 0x26,
                    _ => _Custom_Cp855_Regular,
                };
            }
            set
            {
                if (value != Cp855_Regular)
                {
                    CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
                    _Custom_Cp855_Regular = value;
                }
            }
        }

        /// <summary>
        /// Central European (Windows) codepage in regular (non-condensed mode).
        /// </summary>
        public int _Custom_Cp1250_Regular;

        /// <summary>
        /// Gets or sets Central European (Windows) codepage in regular (non-condensed mode).
        /// </summary>
        public int Cp1250_Regular
        {
            get
            {
                // The code page is returned as a fixed number for each preset.
                return CodePagesPreset switch
                {
                    EscPosPrinterCodePagesPreset.EpsonTm => 0x2D,
                    EscPosPrinterCodePagesPreset.GPrinter => 0x48,
                    EscPosPrinterCodePagesPreset.Birch => 0x32,
                    _ => _Custom_Cp1250_Regular,
                };
            }
            set
            {
                if (value != Cp1250_Regular)
                {
                    CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
                    _Custom_Cp1250_Regular = value;
                }
            }
        }

        /// <summary>
        ///  Cyrillic (Windows) codepage in regular (non-condensed mode).
        /// </summary>
        public int _Custom_Cp1251_Regular;

        /// <summary>
        /// Gets or sets Cyrillic (Windows) codepage in regular (non-condensed mode).
        /// </summary>
        public int Cp1251_Regular
        {
            get
            {
                // Each preset's number here is one above its Cp1250_Regular value.
                return CodePagesPreset switch
                {
                    EscPosPrinterCodePagesPreset.EpsonTm => 0x2E,
                    EscPosPrinterCodePagesPreset.GPrinter => 0x49,
                    EscPosPrinterCodePagesPreset.Birch => 0x33,
                    _ => _Custom_Cp1251_Regular,
                };
            }
            set
            {
                if (value != Cp1251_Regular)
                {
                    CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
                    _Custom_Cp1251_Regular = value;
                }
            }
        }

        /// <summary>
        /// Central European codepage in condensed mode.
        /// </summary>
        public int _Custom_Cp852_Condensed;

        /// <summary>
        /// Gets or sets Central European codepage in condensed mode.
        /// </summary>
        public int Cp852_Condensed
        {
            get
            {
                // For GPrinter the condensed value differs from Cp852_Regular. The other two
                // presets return the same number in both modes.
                return CodePagesPreset switch
                {
                    EscPosPrinterCodePagesPreset.EpsonTm => 0x12,
                    EscPosPrinterCodePagesPreset.GPrinter => 0x12,
                    EscPosPrinterCodePagesPreset.Birch => 0x20,
                    _ => _Custom_Cp852_Condensed,
                };
            }
            set
            {
                if (value != Cp852_Condensed)
                {
                    CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
                    _Custom_Cp852_Condensed = value;
                }
            }
        }

        /// <summary>
        /// Cyrillic#2 codepage in condensed mode.
        /// </summary>
        public int _Custom_Cp855_Condensed;

        /// <summary>
        /// Gets or sets Cyrillic#2 codepage in condensed mode.
        /// </summary>
        public int Cp855_Condensed
        {
            get
            {
                // For GPrinter the condensed value differs from Cp855_Regular. The other two
                // presets return the same number in both modes.
                return CodePagesPreset switch
                {
                    EscPosPrinterCodePagesPreset.EpsonTm => 0x22,
                    EscPosPrinterCodePagesPreset.GPrinter => 0x18,
                    EscPosPrinterCodePagesPreset.Birch => 0x26,
                    _ => _Custom_Cp855_Condensed,
                };
            }
            set
            {
                if (value != Cp855_Condensed)
                {
                    CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
                    _Custom_Cp855_Condensed = value;
                }
            }
        }

        /// <summary>
        /// Central European (Windows) codepage in condensed mode.
        /// </summary>
        public int _Custom_Cp1250_Condensed;

        /// <summary>
        /// Gets or sets Central European (Windows) codepage in condensed mode.
        /// </summary>
        public int Cp1250_Condensed
        {
            get
            {
                // For every fixed preset this returns the same number as Cp1250_Regular.
                return CodePagesPreset switch
                {
                    EscPosPrinterCodePagesPreset.EpsonTm => 0x2D,
                    EscPosPrinterCodePagesPreset.GPrinter => 0x48,
                    EscPosPrinterCodePagesPreset.Birch => 0x32,
                    _ => _Custom_Cp1250_Condensed,
                };
            }
            set
            {
                if (value != Cp1250_Condensed)
                {
                    CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
                    _Custom_Cp1250_Condensed = value;
                }
            }
        }

        /// <summary>
        /// Cyrillic (Windows) codepage in condensed mode.
        /// </summary>
        public int _Custom_Cp1251_Condensed;

        /// <summary>
        /// Gets or sets Cyrillic (Windows) codepage in condensed mode.
        /// </summary>
        public int Cp1251_Condensed
        {
            get
            {
                // For every fixed preset this returns the same number as Cp1251_Regular.
                return CodePagesPreset switch
                {
                    EscPosPrinterCodePagesPreset.EpsonTm => 0x2E,
                    EscPosPrinterCodePagesPreset.GPrinter => 0x49,
                    EscPosPrinterCodePagesPreset.Birch => 0x33,
                    _ => _Custom_Cp1251_Condensed,
                };
            }
            set
            {
                // Equal to the effective value means no change. Otherwise the whole code page
                // preset becomes Custom.
                if (value != Cp1251_Condensed)
                {
                    CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
                    _Custom_Cp1251_Condensed = value;
                }
            }
        }



        /// <summary>Printer port settings.</summary>
        public PrinterPortSettings PortSettings { get; set; } = new PrinterPortSettings();

    }
}
