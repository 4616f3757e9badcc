/*
 * Opens each port type through PrinterPort.Open and checks that written bytes reach the device
 * behind it. The devices are a file, a TcpPrinter on the loopback address, a socat pty pair, plain
 * files for LPT and USB, and ports that cannot be reached. Each test instance gets its own
 * temporary folder, which Dispose deletes along with its contents.
 */
using System.Diagnostics;
using PrintingService.Drivers;
using Xunit;

namespace PrintingService.Tests;

public class PrinterPortTests : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory("ports").FullName;

    public void Dispose() => Directory.Delete(folder, true);

    private static void Write(PrinterPortSettings settings, string text, params UsbPortInfo[] usbPorts)
    {
        // Disposing the stream at the end of Write completes the write before any test reads the
        // target.
        using var stream = PrinterPort.Open(settings, usbPorts);
        stream.Write(System.Text.Encoding.ASCII.GetBytes(text));
    }

    private static string WaitForText(string file, string expected)
    {
        // Polls every 20 ms for up to 10 seconds until the file holds the expected text; it then
        // returns whatever is there, so a failing assertion shows the real content.
        for (var watch = Stopwatch.StartNew(); watch.Elapsed < TimeSpan.FromSeconds(10) && !(File.Exists(file) && File.ReadAllText(file) == expected);)
            Thread.Sleep(20);
        return File.ReadAllText(file);
    }

    // Job 19: each port type reaches its device (a file, the TCP/IP stand-in, a socat pty).
    [Theory]
    [InlineData(false, "oldAB")]
    [InlineData(true, "B")]
    public void File_AppendsOrRecreates(bool recreate, string expected)
    {
        var path = Path.Combine(folder, "out.prn");
        File.WriteAllText(path, "old");
        var settings = new PrinterPortSettings { PortType = PrinterPortType.FILE, FilePort = { FilePath = path, AlwaysRecreateFile = recreate } };

        // Without recreate, two writes append to "old" and give "oldAB"; with recreate, only the
        // last write, "B", is left.
        if (!recreate)
            Write(settings, "A");
        Write(settings, "B");

        Assert.Equal(expected, File.ReadAllText(path));
    }

    [Fact]
    public void TcpIp_ReachesTheNetworkPrinter()
    {
        var file = Path.Combine(folder, "tcp.prn");
        using var printer = new TcpPrinter(0, file);

        // The port number is read back from printer.Port, because the printer was created with 0.
        Write(new PrinterPortSettings { PortType = PrinterPortType.TCP_IP, NetworkPort = { Host = "127.0.0.1", Port = printer.Port } }, "receipt");

        Assert.Equal("receipt", WaitForText(file, "receipt"));
    }

    [Fact]
    public async Task Com_ReachesTheOtherEndOfAPtyPair()
    {
        string port = Path.Combine(folder, "ttyPrinter"), other = Path.Combine(folder, "ttyOther");
        // socat links two raw pseudo-terminals, so bytes written to one path can be read from the
        // other.
        using var socat = Process.Start(new ProcessStartInfo("socat", $"-d -d pty,raw,echo=0,link={port} pty,raw,echo=0,link={other}") { RedirectStandardError = true })!;
        try
        {
            // socat creates the links asynchronously, so the test waits up to 10 seconds for both
            // to appear.
            for (var watch = Stopwatch.StartNew(); !(File.Exists(port) && File.Exists(other)) && watch.Elapsed < TimeSpan.FromSeconds(10);)
                Thread.Sleep(20);
            using var reader = new FileStream(other, FileMode.Open, FileAccess.Read);
            var received = new byte[3];
            // The read is started before the write and blocks until all three bytes have arrived.
            var read = Task.Run(() => reader.ReadAtLeast(received, 3));

            Write(new PrinterPortSettings { PortType = PrinterPortType.COM, ComPort = { Name = port, BaudRate = ComPortSpeed.BAUD_RATE_19200, Parity = ComPortParity.EVEN } }, "COM");

            await read.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal("COM", System.Text.Encoding.ASCII.GetString(received));
        }
        finally
        {
            // socat keeps running until it is killed, so the finally block ends it even when an
            // assertion fails.
            socat.Kill();
        }
    }

    [Fact]
    public void LptAndUsb_AppendToTheirDeviceFiles()
    {
        string lpt = Path.Combine(folder, "lp1"), usb = Path.Combine(folder, "lp0");
        File.WriteAllText(lpt, "1");
        File.WriteAllText(usb, "2");

        Write(new PrinterPortSettings { PortType = PrinterPortType.LPT, LptPort = { Name = lpt } }, "L");
        // The USB port is found by matching UsbId against DeviceId in the given list, so lp0 is
        // used and lp9, which points at the LPT file, is not.
        Write(new PrinterPortSettings { PortType = PrinterPortType.USB, UsbPort = { UsbId = "lp0" } }, "U",
            new UsbPortInfo { DeviceId = "lp9", DevicePath = lpt }, new UsbPortInfo { DeviceId = "lp0", DevicePath = usb });

        // Both device files are appended to, not replaced.
        Assert.Equal("1L", File.ReadAllText(lpt));
        Assert.Equal("2U", File.ReadAllText(usb));
    }

    [Fact]
    public void UnreachablePorts_ThrowPrinterDriverException()
    {
        using var closed = new TcpPrinter(0, Path.Combine(folder, "none"));
        var closedPort = closed.Port;
        // Stopping the printer after reading its port leaves a port number that refuses
        // connections.
        closed.Stop();

        foreach (var settings in new[]
        {
            new PrinterPortSettings { PortType = PrinterPortType.TCP_IP, NetworkPort = { Host = "127.0.0.1", Port = closedPort } },
            new PrinterPortSettings { PortType = PrinterPortType.BLUETOOTH, BluetoothPort = { DeviceHardwareAddress = "00:11:22:33:44:55" } },
            new PrinterPortSettings { PortType = PrinterPortType.USB, UsbPort = { UsbId = "lp7" } },
            new PrinterPortSettings()
        })
            Assert.NotNull(Assert.Throws<PrinterDriverException>(() => Write(settings, "x")).InnerException);
    }
}
