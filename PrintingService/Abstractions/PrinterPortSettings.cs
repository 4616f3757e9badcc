/*
 * Selects a connection kind through PortType while keeping a settings object for every kind. Each
 * is created at construction, so the settings for whichever kind is selected are present unless a
 * caller sets one to null.
 */
namespace PrintingService.Abstractions
{
    public class PrinterPortSettings
    {
        public PrinterPortType PortType { get; set; }
        public ComPortSettings ComPort { get; set; } = new ComPortSettings();
        public FilePortSettings FilePort { get; set; } = new FilePortSettings();
        public LptPortSettings LptPort { get; set; } = new LptPortSettings();
        public UsbPortSettings UsbPort { get; set; } = new UsbPortSettings();
        public NetworkPortSettings NetworkPort { get; set; } = new NetworkPortSettings();
        public BluetoothPortSettings BluetoothPort { get; set; } = new BluetoothPortSettings();
    }
}
