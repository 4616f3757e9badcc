/*
 * Integration tests that drive the full printing path through a TestServer. They add printers over
 * its HTTP API, post documents, and check the bytes that land in a file, a TCP listener or a USB
 * device folder, along with the queue and status records the service keeps. Printing happens after
 * the HTTP call returns, so every check polls with SpinWait up to Wait instead of awaiting the
 * post. Each test gets its own server, disposed in Dispose. AddPrinter and Receipt set up the
 * inputs, and AssertInOrder with WaitForFile read back the output.
 */
using System.Diagnostics;
using System.Net.Http.Json;
using System.Net.Sockets;
using PrintingService.Documents;
using PrintingService.Drivers;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using PrintingService.Drivers.EscPosPrinter.Abstractions;
using TestDocumentKind = PrintingService.Abstractions.TestDocumentKind;

namespace PrintingService.Tests;

/// <summary>
/// Documents posted to the started program, through the queue, a worker, a driver and a port.
/// </summary>
public class PrintingTests : IDisposable
{
    /// <summary>
    /// Upper bound for every poll in this class; a test fails if the file, status or queue has not
    /// reached the expected state by then.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
    /// <summary>
    /// xUnit creates a new class instance per test, so each test starts with its own server, folder
    /// and storage.
    /// </summary>
    private readonly TestServer server = new();

    public void Dispose() => server.Dispose();

    /// <summary>
    /// Overwrites the port type and file path on the port settings returned for settings, then
    /// posts the printer. The file path is set for every port type, but only FILE ports are
    /// expected to write to name + ".bin".
    /// </summary>
    private async Task AddPrinter(string name, PrinterSettings settings, PrinterPortType portType, bool isDefault = false)
    {
        var port = PrintingServiceApi.GetPortSettings(settings)!;
        port.PortType = portType;
        port.FilePort.FilePath = server.FilePath(name + ".bin");
        var response = await server.Send(HttpMethod.Post, "api/printers", new Printer { Name = name, PrinterType = settings.PrinterType, Settings = settings, Default = isDefault });
        Assert.True(response.IsSuccessStatusCode);
    }

    /// <summary>
    /// Builds a single document that mixes an accented Latin line, a Cyrillic line, a divider, a
    /// condensed-mode switch, a QR code and a cut. The expectations below rely on this exact order
    /// of calls.
    /// </summary>
    private static TextDocument Receipt()
    {
        var builder = new TextDocumentBuilder("Anna", "Receipt 1");
        builder.Line("{0,-10}{1,6}", ["Chléb", "25"]);
        builder.Line("{0}", ["Сумма"]);
        builder.Divider('=');
        builder.SelectCondensedMode();
        builder.Line("{0,-10}{1,6}", ["Pivo", "40"]);
        builder.QRCode("https://example.org", QRCodeAlignment.Center, 20, QRCodeModel.Model2, QRCodeCorrectionLevel.M);
        builder.Cut();
        return builder.Build();
    }

    /// <summary>
    /// Searches for each part only after the end of the previous match, so parts must appear in the
    /// given order without overlapping, though any bytes may lie between them. For example, with
    /// parts AB then CD, the bytes AB xx CD pass, while CD AB fails on CD.
    /// </summary>
    private static void AssertInOrder(byte[] bytes, params byte[][] parts)
    {
        var at = 0;
        foreach (var part in parts)
        {
            at = bytes.AsSpan(at).IndexOf(part) is var found and >= 0 ? at + found + part.Length : throw new Xunit.Sdk.XunitException("Missing " + Convert.ToHexString(part));
        }
    }

    /// <summary>
    /// Spaces are removed before parsing, so a literal such as "1b6101 1d28..." can group commands
    /// for readability; case does not matter.
    /// </summary>
    private static byte[] Hex(string hex) => Convert.FromHexString(hex.Replace(" ", ""));

    private byte[] WaitForFile(string path)
    {
        // A file that exists but is still empty does not count; the path is the failure message.
        Assert.True(SpinWait.SpinUntil(() => File.Exists(path) && new FileInfo(path).Length > 0, Wait), path);
        // The poll stops at the first non-empty length, so this pause lets the writer finish the
        // rest of the document before the bytes are read.
        Thread.Sleep(100);
        return File.ReadAllBytes(path);
    }

    [Fact]
    public async Task EscPosPrinterPrintsAPostedDocumentToItsFile()
    {
        // .NET does not include code pages 852 and 855 unless this provider is registered; the
        // Encoding.GetEncoding calls below depend on it.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        await AddPrinter("Kitchen", new EscPosPrinterSettings(), PrinterPortType.FILE, isDefault: true);
        // The printer name is empty, and the test expects the document to go to Kitchen, the only
        // printer and the one marked default.
        var response = await server.Send(HttpMethod.Post, "api/print", new PrintDocument { PrinterName = "", Document = Receipt() });
        Assert.True(response.IsSuccessStatusCode);

        var bytes = WaitForFile(server.FilePath("Kitchen.bin"));
        var cp852 = System.Text.Encoding.GetEncoding(852);
        // Each Line call pads its columns by the format: "{0,-10}{1,6}" left-aligns "Chléb" in 10
        // characters and right-aligns "25" in 6, which gives "Chléb" plus nine spaces plus "25".
        // The accented line is expected in code page 852 and the Cyrillic line in 855, each after
        // its own prefix bytes, and the text returns to the 852 prefix for the divider.
        AssertInOrder(bytes, Hex("1B40"), Hex("1B7412"), cp852.GetBytes("Chléb         25"), Hex("1B7422"), System.Text.Encoding.GetEncoding(855).GetBytes("Сумма"),
            Hex("1B7412"), cp852.GetBytes(new string('=', 48)), Hex("1B4D01"), cp852.GetBytes("Pivo          40"),
            Hex("1b6101 1d286b0300314132"), Hex("1d286B1600315030"), "https://example.org"u8.ToArray(), Hex("1D564100"), Hex("1B43040501 1B40"));

        var command = Assert.Single(server.Storage.GetPrinterCommands(1, PrinterCommandStatus.Executed));
        Assert.True(command.Started <= command.Finished);
        var status = server.Storage.GetTextDocumentStatus(command.Id!.Value);
        // These counts match the builder calls above: three Line calls plus the Divider make 4
        // lines, and all seven calls, including condensed mode, QR code and cut, make 7
        // operations.
        Assert.Equal((TextDocumentState.PrintingFinished, 4, 7), (status.State, status.LinesPrinted, status.OperationsExecuted));
        // Once the command has executed, nothing is left queued for the printer.
        Assert.Empty(server.Service.GetPrinterCommandQueue("Kitchen"));
    }

    [Fact]
    public async Task EscPosPrinterPrintsToTheNetworkPrinterStandIn()
    {
        // The listener is asked for port 0 and the real port is read back from Port; the bytes it
        // receives are expected in network.prn.
        using var printer = new TcpPrinter(0, server.FilePath("network.prn"));
        var settings = new EscPosPrinterSettings();
        settings.PortSettings.NetworkPort.Host = "127.0.0.1";
        settings.PortSettings.NetworkPort.Port = printer.Port;
        await AddPrinter("Bar", settings, PrinterPortType.TCP_IP);
        await server.Send(HttpMethod.Post, "api/print", new PrintDocument { PrinterName = "Bar", Document = Receipt() });

        // Only the start bytes, one line of text and the cut are checked, which is enough to show
        // the document crossed the TCP port in order.
        AssertInOrder(WaitForFile(server.FilePath("network.prn")), Hex("1B40 1B7412"), "Pivo"u8.ToArray(), Hex("1D564100"));
    }

    [Fact]
    public async Task FailingPrintersShowTheirStatusAndKeepTheQueueUntilCanceled()
    {
        var offline = new EscPosPrinterSettings();
        await AddPrinter("Offline", offline, PrinterPortType.FILE);
        // The printer is first added with a working file path, then moved by PUT to a folder that
        // does not exist, so writes fail and the printer is expected to report Offline.
        offline.PortSettings.FilePort.FilePath = server.FilePath("missing/k.bin");
        await server.Send(HttpMethod.Put, "api/printers/Offline", new Printer { Name = "Offline", PrinterType = "EscPos", Settings = offline });
        var broken = new EscPosPrinterSettings { CommandsPreset = EscPosPrinterCommandsPreset.Custom };
        // "ZZ" is not a hex pair, so this custom cut command cannot be turned into bytes; the
        // printer is expected to stay reachable but report OnlineError.
        broken.EscCut = "1D56ZZ";
        await AddPrinter("Broken", broken, PrinterPortType.FILE);
        var silent = new EscPosPrinterSettings();
        await AddPrinter("Silent", silent, PrinterPortType.FILE);
        var disabled = server.Service.GetPrinterByName("Silent");
        // With output disabled, queued documents are expected to leave the queue without any file
        // being written.
        disabled.DisableOutput = true;
        server.Service.UpdatePrinter("Silent", disabled);

        // Three documents go to Offline, so the queue checks further down have more than one entry
        // to cancel.
        foreach (var name in new[] { "Offline", "Offline", "Offline", "Broken", "Silent" })
            await server.Send(HttpMethod.Post, "api/print", new PrintDocument { PrinterName = name, Document = Receipt() });

        Assert.True(SpinWait.SpinUntil(() => server.Service.GetPrinterStatus("Offline").Status == PrinterStatus.Offline, Wait));
        // The status details are expected to name the file that could not be written.
        Assert.Contains("k.bin", (await server.Get<PrinterStatusInfo>("api/printers/Offline/status")).StatusDetails);
        Assert.True(SpinWait.SpinUntil(() => server.Service.GetPrinterStatus("Broken").Status == PrinterStatus.OnlineError, Wait));
        Assert.True(SpinWait.SpinUntil(() => !server.Service.GetPrinterCommandQueue("Silent").Any(), Wait));
        Assert.False(File.Exists(server.FilePath("Silent.bin")));
        Assert.Equal(PrinterStatus.Online, server.Service.GetPrinterStatus("Silent").Status);

        // The failed command stays queued, and its stored row carries a non-zero error code and a
        // description.
        var broken1 = Assert.Single(server.Service.GetPrinterCommandQueue("Broken"));
        var stored = server.Storage.GetPrinterCommand(broken1.PrinterCommandId);
        Assert.True(stored.ErrorDescription!.Length > 0 && stored.Error != 0);

        var queue = await server.Get<PrinterDocumentsQueueResponse>("api/printers/Offline/queue");
        // Both the reported total and the returned page hold all three Offline documents.
        Assert.Equal((3, 3), (queue.TotalCount, queue.Items.Count()));
        // Cancelling one command by id leaves two; the DELETE below then clears the remaining
        // queue.
        await server.Send(HttpMethod.Post, "api/printers/queue/cancel", new CancelPrinterCommands { PrinterName = "Offline", CommandIds = new List<int> { queue.Items.First().PrinterCommandId } });
        Assert.Equal(2, (await server.Get<PrinterDocumentsQueueResponse>("api/printers/Offline/queue")).TotalCount);
        await server.Send(HttpMethod.Delete, "api/printers/Offline/queue");
        Assert.Equal(0, (await server.Get<PrinterDocumentsQueueResponse>("api/printers/Offline/queue")).TotalCount);
    }

    [Theory]
    [InlineData("EscPos")]
    [InlineData("Marvin")]
    public async Task EachTestDocumentReachesTheDefaultPrinter(string printerType)
    {
        // Any type other than "EscPos" here is the graphics driver, with
        // EscPosGraphicsPrinterSettings.
        PrinterSettings settings = printerType == "EscPos" ? new EscPosPrinterSettings() : new EscPosGraphicsPrinterSettings();
        await AddPrinter("Test", settings, PrinterPortType.FILE, isDefault: true);
        var file = server.FilePath("Test.bin");
        foreach (var kind in Enum.GetValues<TestDocumentKind>())
        {
            // Each kind is posted against the file length measured before it, so the wait only
            // passes once that document has appended bytes of its own.
            var length = File.Exists(file) ? new FileInfo(file).Length : 0;
            Assert.True((await server.Send(HttpMethod.Post, "api/print/test", new PrintTestDocument { PrinterName = "", DocumentKind = kind })).IsSuccessStatusCode);
            Assert.True(SpinWait.SpinUntil(() => File.Exists(file) && new FileInfo(file).Length > length, Wait), kind.ToString());
        }
        var bytes = WaitForFile(file);
        // The text driver is expected to emit readable text in code page 852. The graphics driver
        // sends only command and image bytes, so it is checked by byte sequences alone.
        if (settings is EscPosPrinterSettings)
            AssertInOrder(bytes, "Test"u8.ToArray(), Hex("1D564100"), System.Text.Encoding.GetEncoding(852).GetBytes("╬"), System.Text.Encoding.GetEncoding(852).GetBytes("žluťoučký"), "Total"u8.ToArray(), "Total"u8.ToArray());
        else
            AssertInOrder(bytes, Hex("1B401B4A00"), Hex("1D763000 4800"), Hex("1B4A00"), Hex("1D564100"), Hex("1B4A001B40"));
    }

    [Fact]
    public async Task AutoAddedUsbPrintersPrintToTheirDevices()
    {
        // Empty files in the USB folder act as the devices that auto-add discovers and then prints
        // into.
        File.WriteAllText(Path.Combine(server.UsbFolder, "lp0"), "");
        File.WriteAllText(Path.Combine(server.UsbFolder, "lp1"), "");
        // The first call adds one printer per device, and the second finds both already added and
        // returns 0.
        Assert.Equal(2, await (await server.Send(HttpMethod.Post, "api/printers/auto")).Content.ReadFromJsonAsync<int>());
        Assert.Equal(0, await (await server.Send(HttpMethod.Post, "api/printers/auto")).Content.ReadFromJsonAsync<int>());

        var printers = server.Service.GetPrinters().ToList();
        Assert.All(printers, x => Assert.Equal(PrinterPortType.USB, Assert.IsType<EscPosPrinterSettings>(x.Settings).PortSettings.PortType));
        foreach (var printer in printers)
            server.Service.PrintTestDocument(printer.Name!, TestDocumentKind.TestPage);
        AssertInOrder(WaitForFile(Path.Combine(server.UsbFolder, "lp0")), Hex("1B40"), "USB printer lp0"u8.ToArray());
        AssertInOrder(WaitForFile(Path.Combine(server.UsbFolder, "lp1")), Hex("1B40"), "USB printer lp1"u8.ToArray());
    }

    [Fact]
    public async Task StoredPortAndLogSettingsActAtStart()
    {
        // Binding to port 0 and reading the endpoint yields a port that was free a moment ago;
        // disposing the listener releases it for the started process.
        using (var listener = new TcpListener(System.Net.IPAddress.Loopback, 0))
        {
            listener.Start();
            server.Service.UpdateSettings(new Settings { Port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port, LogLevel = LogLevel.Info, LogPath = server.FilePath("service.log") });
        }
        var port = server.Service.GetSettings().Port;
        // The in-process host is disposed before the separate server process is started on the
        // same storage.
        server.Factory.Dispose();

        // The process gets the same printingservice.db in which the settings above were saved, and
        // the test expects it to listen on the stored port and log to the stored path.
        var start = new ProcessStartInfo("dotnet", [Path.Combine(AppContext.BaseDirectory, "PrintingService.Server.dll"), "--PrintingService:StoragePath=" + server.FilePath("printingservice.db")])
        { WorkingDirectory = server.Folder, RedirectStandardOutput = true };
        using var process = Process.Start(start)!;
        try
        {
            using var client = new HttpClient();
            string? types = null;
            // Failed requests become null instead of throwing, so SpinUntil keeps retrying until
            // the process accepts connections or Wait runs out.
            Assert.True(SpinWait.SpinUntil(() => (types = client.GetStringAsync($"http://localhost:{port}/api/printertypes").ContinueWith(x => x.IsCompletedSuccessfully ? x.Result : null).Result) != null, Wait));
            Assert.Contains("EscPos", types);
            // The pattern allows for a suffix on the stored log name, so the test looks for any
            // service*.log file.
            Assert.True(SpinWait.SpinUntil(() => Directory.GetFiles(server.Folder, "service*.log").Any(), Wait));
        }
        finally
        {
            // The process is killed in finally so it never outlives the test, and WaitForExit lets
            // the log file be read afterwards.
            process.Kill();
            process.WaitForExit();
        }
        var log = File.ReadAllText(Directory.GetFiles(server.Folder, "service*.log").Single());
        // With LogLevel.Info, the log is expected to hold info entries but no debug ones.
        Assert.Contains("[INF]", log);
        Assert.DoesNotContain("[DBG]", log);
    }
}
