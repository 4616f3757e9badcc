/*
 * Bluetooth port setting: a single nullable device hardware address.
 */
namespace PrintingService.Drivers;

public class BluetoothPortSettings
{
    public string? DeviceHardwareAddress { get; set; }
}
