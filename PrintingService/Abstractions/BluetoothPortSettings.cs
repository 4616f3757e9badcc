/*
 * Holds the hardware address and device name that identify a Bluetooth printer connection.
 */
namespace PrintingService.Abstractions
{
    public class BluetoothPortSettings
    {
        public string DeviceHardwareAddress { get; set; }
        public string DeviceName { get; set; }
    }
}
