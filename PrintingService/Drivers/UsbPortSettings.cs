/*
 * USB port type enum and settings; assigning UsbType also fills ClassGuid and NameSuffix for the
 * two built-in kinds.
 */
namespace PrintingService.Drivers;

public enum UsbPortType
{
    [System.ComponentModel.Description("USB Printing Support")] UsbPrintingSupport,
    [System.ComponentModel.Description("USB Printing Support - Epson TM")] EpsonTM,
    [System.ComponentModel.Description("Custom")] Custom
}

public class UsbPortSettings
{
    /// <summary>
    /// Starts at UsbPrintingSupport, but the setter has not run, so ClassGuid and NameSuffix are
    /// null on a new instance.
    /// </summary>
    private UsbPortType _UsbType;
    public UsbPortType UsbType
    {
        get
        {
            return _UsbType;
        }
        set
        {
            _UsbType = value;
            // Custom has no case and keeps any earlier ClassGuid and NameSuffix, e.g. EpsonTM's;
            // assigning a built-in kind overwrites values set before it.
            switch (value)
            {
                case UsbPortType.UsbPrintingSupport:
                    ClassGuid = "{28D78FAD-5A12-11D1-AE5B-0000F803A8C2}";
                    NameSuffix = "";
                    break;
                case UsbPortType.EpsonTM:
                    ClassGuid = "{5DD901C0-BCF4-11D1-9738-008029E6A5B3}";
                    NameSuffix = "\\TM";
                    break;
            }
        }
    }

    public string? UsbId { get; set; }

    public string? ClassGuid { get; set; }

    public string? NameSuffix { get; set; }
}
