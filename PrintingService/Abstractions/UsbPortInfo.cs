/*
 * Describes a detected USB port by device id, device path and port type.
 */
namespace PrintingService.Abstractions
{
    public class UsbPortInfo
    {
        public string DeviceId { get; set; }
        public string DevicePath { get; set; }
        public UsbPortType PortType { get; set; }
    }
}
