/*
 * Port type enum numbered 1 to 6 with display descriptions, and a settings container that creates
 * all six per-port settings objects up front, so each starts non-null whatever PortType holds.
 */
using System.ComponentModel;

namespace PrintingService.Drivers;

public enum PrinterPortType
{
    [Description("COM")] COM = 1,
    [Description("LPT")] LPT = 2,
    [Description("FILE")] FILE = 3,
    [Description("USB")] USB = 4,
    [Description("TCP/IP")] TCP_IP = 5,
    [Description("BLUETOOTH")] BLUETOOTH = 6
}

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
