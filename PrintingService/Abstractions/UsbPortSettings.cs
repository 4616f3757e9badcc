/*
 * Describes a USB printer port. Setting UsbType to one of the two known kinds also fills ClassGuid
 * and NameSuffix, while any other value leaves both as they were for the caller to set.
 */
namespace PrintingService.Abstractions
{
    public class UsbPortSettings
    {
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

                // A known kind overwrites ClassGuid and NameSuffix, so custom values must be
                // assigned after UsbType.
                switch (value)
                {
                    case UsbPortType.UsbPrintingSupport:
                        ClassGuid = "{28D78FAD-5A12-11D1-AE5B-0000F803A8C2}";
                        NameSuffix = "";
                        break;

                    case UsbPortType.EpsonTM:
                        ClassGuid = "{5DD901C0-BCF4-11D1-9738-008029E6A5B3}";
                        NameSuffix = @"\TM";
                        break;

                    default:
                        // Only the kind is stored; ClassGuid and NameSuffix keep their earlier
                        // values.
                        return; // UsbPortType.Custom
                }
            }
        }

        public string UsbId { get; set; }

        public string ClassGuid { get; set; }

        public string NameSuffix { get; set; }
    }
}
