/*
 * USB device description: a nullable id and path plus its UsbPortType.
 */
namespace PrintingService.Drivers;

public class UsbPortInfo
{
    public string? DeviceId { get; set; }

    public string? DevicePath { get; set; }

    public UsbPortType PortType { get; set; }
}
