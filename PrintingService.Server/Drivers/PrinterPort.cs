/*
 * Opens a writable stream to a printer according to the port type in its settings: a file, a TCP
 * connection, a serial port, an LPT or USB device path, or a Bluetooth RFCOMM socket. Every
 * failure while opening is rethrown as a PrinterDriverException that names the port type and keeps
 * the original as inner exception. Socket ports go through Connect, which hands the socket to the
 * returned NetworkStream, so disposing the stream closes the connection.
 */
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;

namespace PrintingService.Drivers;

/// <summary>
/// Opens the stream a printer's bytes are written to, by the port type of its settings.
/// </summary>
internal static class PrinterPort
{
    public static Stream Open(PrinterPortSettings settings, IEnumerable<UsbPortInfo> usbPorts)
    {
        try
        {
            // FILE truncates the file on each open when AlwaysRecreateFile is set, and appends
            // otherwise. USB looks the configured id up in the supplied device list and fails with
            // an IOException when it is absent. Bluetooth always uses channel 1.
            return settings.PortType switch
            {
                PrinterPortType.FILE => new FileStream(settings.FilePort.FilePath!, settings.FilePort.AlwaysRecreateFile ? FileMode.Create : FileMode.Append, FileAccess.Write),
                PrinterPortType.TCP_IP => Connect(new Socket(SocketType.Stream, ProtocolType.Tcp), new DnsEndPoint(settings.NetworkPort.Host!, settings.NetworkPort.Port)),
                PrinterPortType.COM => OpenComPort(settings.ComPort),
                PrinterPortType.LPT => new FileStream(settings.LptPort.Name!, FileMode.Append, FileAccess.Write),
                PrinterPortType.USB => new FileStream(usbPorts.FirstOrDefault(usb => usb.DeviceId == settings.UsbPort.UsbId)?.DevicePath
                    ?? throw new IOException("No USB port " + settings.UsbPort.UsbId), FileMode.Append, FileAccess.Write),
                PrinterPortType.BLUETOOTH => Connect(new Socket(RfcommEndPoint.Family, SocketType.Stream, (ProtocolType)3), new RfcommEndPoint(settings.BluetoothPort.DeviceHardwareAddress!, 1)),
                _ => throw new NotSupportedException("Unknown port type " + settings.PortType)
            };
        }
        catch (Exception e)
        {
            throw new PrinterDriverException($"Cannot open the {settings.PortType} port: {e.Message}", e);
        }
    }

    private static Stream Connect(Socket socket, EndPoint endPoint)
    {
        try
        {
            socket.Connect(endPoint);
            // With ownsSocket, disposing the stream closes the socket. On a failed connect the
            // socket is disposed here before the exception is rethrown.
            return new NetworkStream(socket, ownsSocket: true);
        }
        catch
        {
            socket.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Closing the port's BaseStream closes the port.
    /// </summary>
    private static Stream OpenComPort(ComPortSettings com)
    {
        // A baud rate or data bit count of 0 falls back to 9600 and 8. Any parity other than odd
        // or even becomes none.
        var port = new SerialPort(com.Name!, com.BaudRate == 0 ? (int)ComPortSpeed.BAUD_RATE_9600 : (int)com.BaudRate,
            com.Parity switch { ComPortParity.ODD => Parity.Odd, ComPortParity.EVEN => Parity.Even, _ => Parity.None },
            com.DataBits == 0 ? (int)ComPortDataBits.DATA_BITS_8 : (int)com.DataBits)
        {
            // XonXoff maps to software handshake. DtrDsr leaves handshake off and only raises DTR.
            Handshake = com.Handshake == ComPortHandshake.XonXoff ? Handshake.XOnXOff : Handshake.None,
            DtrEnable = com.Handshake == ComPortHandshake.DtrDsr
        };
        port.Open();
        return port.BaseStream;
    }

    /// <summary>
    /// A Bluetooth RFCOMM address, serialized as Linux's sockaddr_rc: family, the six address bytes
    /// in reverse order, channel.
    /// </summary>
    private class RfcommEndPoint : EndPoint
    {
        public const AddressFamily Family = (AddressFamily)31;

        private readonly string address;
        private readonly byte channel;

        public RfcommEndPoint(string address, byte channel)
        {
            this.address = address;
            this.channel = channel;
        }

        public override AddressFamily AddressFamily => Family;

        public override SocketAddress Serialize()
        {
            // The address is split on colons and reversed, so 01:23:45:67:89:AB gives AB 89 67 45
            // 23 01. A part that is not hex makes Convert.ToByte throw.
            var bytes = address.Split(':').Select(part => Convert.ToByte(part, 16)).Reverse().ToArray();
            if (bytes.Length != 6)
                throw new FormatException("Not a Bluetooth address: " + address);
            // A 10-byte buffer: bytes 0 and 1 hold the family, 2 to 7 the address and 8 the
            // channel, while 9 stays zero.
            var socketAddress = new SocketAddress(Family, 10);
            for (int i = 0; i < 6; i++)
                socketAddress[2 + i] = bytes[i];
            socketAddress[8] = channel;
            return socketAddress;
        }
    }
}
