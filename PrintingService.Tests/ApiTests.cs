/*
 * Runs the printing service's HTTP API end to end against a TestServer. xUnit builds a new
 * instance of the class for each test, so each test starts from its own server, and Dispose tears
 * it down. Each test sends JSON requests through server.Send and reads typed replies through
 * server.Get. The tests cover printer CRUD, error codes and messages, start and stop, port
 * listings and persistence across server.Restart. ErrorResponse bodies are read back with the
 * client's own serializer, so both the HTTP status and the payload format are checked.
 */
using System.Net;
using PrintingService.Drivers;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using PrintingService.Drivers.EscPosPrinter.Abstractions;

namespace PrintingService.Tests;

public class ApiTests : IDisposable
{
    /// <summary>
    /// One server per test instance; every request in a test goes to this same service and its
    /// stored state.
    /// </summary>
    private readonly TestServer server = new();

    public void Dispose() => server.Dispose();

    /// <summary>
    /// Builds an EscPos printer whose port writes to a file, so printing and readiness checks need
    /// no hardware.
    /// </summary>
    private static Printer EscPosPrinter(string name, string filePath)
    {
        var settings = new EscPosPrinterSettings();
        settings.PortSettings.PortType = PrinterPortType.FILE;
        settings.PortSettings.FilePort.FilePath = filePath;
        return new Printer { Name = name, PrinterType = "EscPos", Settings = settings };
    }

    /// <summary>
    /// Asserts the call failed before decoding, so a successful reply can never be read as an error
    /// body.
    /// </summary>
    private async Task<ErrorResponse> Error(HttpResponseMessage response)
    {
        Assert.False(response.IsSuccessStatusCode);
        return new Client.Services.ObjectSerializerService().Deserialize<ErrorResponse>(await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task PrintersAreAddedEditedRenamedMadeDefaultAndDeleted()
    {
        Assert.True((await server.Send(HttpMethod.Post, "api/printers", EscPosPrinter("Kitchen", server.FilePath("k.bin")))).IsSuccessStatusCode);
        // The Marvin type carries EscPosGraphicsPrinterSettings; the Dpi of 300 is read back at 39
        // to show the derived settings type survives JSON.
        var marvin = new Printer { Name = "Bar", PrinterType = "Marvin", Settings = new EscPosGraphicsPrinterSettings { Dpi = 300 } };
        Assert.True((await server.Send(HttpMethod.Post, "api/printers", marvin)).IsSuccessStatusCode);
        // Posted without Settings; the next line shows the service fills in EscPosPrinterSettings
        // for the EscPos type.
        Assert.True((await server.Send(HttpMethod.Post, "api/printers", new Printer { Name = "Plain", PrinterType = "EscPos" })).IsSuccessStatusCode);
        Assert.IsType<EscPosPrinterSettings>((await server.Get<Printer>("api/printers/Plain")).Settings);

        var bar = await server.Get<Printer>("api/printers/Bar");
        Assert.Equal(300, Assert.IsType<EscPosGraphicsPrinterSettings>(bar.Settings).Dpi);
        // PUT to the old name with a new Name renames the printer; after that the old name answers
        // PrinterDoesntExist.
        bar.Name = "Terrace";
        bar.Description = "Outside";
        Assert.True((await server.Send(HttpMethod.Put, "api/printers/Bar", bar)).IsSuccessStatusCode);
        Assert.Equal("Outside", (await server.Get<Printer>("api/printers/Terrace")).Description);
        Assert.Equal(PrintingServiceErrorCode.PrinterDoesntExist, (await Error(await server.Send(HttpMethod.Get, "api/printers/Bar"))).Code);

        // Making two printers default in turn must leave exactly one default, the last one, which
        // Assert.Single checks.
        await server.Send(HttpMethod.Post, "api/printers/Kitchen/default");
        await server.Send(HttpMethod.Post, "api/printers/Terrace/default");
        var printers = await server.Get<List<Printer>>("api/printers");
        Assert.Equal("Terrace", Assert.Single(printers, x => x.Default).Name);

        Assert.True((await server.Send(HttpMethod.Delete, "api/printers/Kitchen")).IsSuccessStatusCode);
        // The list keeps the order of addition: the renamed Bar stays ahead of Plain after Kitchen
        // is deleted.
        Assert.Equal(["Terrace", "Plain"], (await server.Get<List<Printer>>("api/printers")).Select(x => x.Name));
    }

    [Fact]
    public async Task WrongRequestsAnswerTheirErrorResponse()
    {
        await server.Send(HttpMethod.Post, "api/printers", EscPosPrinter("Kitchen", server.FilePath("k.bin")));

        var error = await Error(await server.Send(HttpMethod.Get, "api/printers/Nowhere"));
        Assert.Equal((PrintingServiceErrorCode.PrinterDoesntExist, "Printer does not exist: Nowhere"), (error.Code, error.Message));
        // A duplicate name is rejected even though the settings differ, here the file path "x".
        error = await Error(await server.Send(HttpMethod.Post, "api/printers", EscPosPrinter("Kitchen", "x")));
        Assert.Equal((PrintingServiceErrorCode.DuplicatePrinterName, "Printer with specified name already exists: Kitchen"), (error.Code, error.Message));
        // Four invalid shapes: no name, no type, an unknown type, and a Marvin printer given
        // EscPos settings instead of graphics settings.
        foreach (var invalid in new[] { new Printer { PrinterType = "EscPos" }, new Printer { Name = "A" }, new Printer { Name = "A", PrinterType = "Laser" },
                     new Printer { Name = "A", PrinterType = "Marvin", Settings = new EscPosPrinterSettings() } })
            Assert.Equal(PrintingServiceErrorCode.InvalidPrinterParameters, (await Error(await server.Send(HttpMethod.Post, "api/printers", invalid))).Code);
        // An empty PrinterName asks for the default printer; Kitchen exists but is not default, so
        // DefaultPrinterNotDefined is expected.
        error = await Error(await server.Send(HttpMethod.Post, "api/print", new PrintDocument { PrinterName = "", Document = new() }));
        Assert.Equal(PrintingServiceErrorCode.DefaultPrinterNotDefined, error.Code);
        // FormatIndex 1 points past the single entry in LineFormats.
        var badIndex = new Documents.TextDocument { Operations = [new Documents.PrintLineOperation(1, "x")], LineFormats = ["{0}"] };
        Assert.Equal(PrintingServiceErrorCode.InvalidTextDocument, (await Error(await server.Send(HttpMethod.Post, "api/print", new PrintDocument { PrinterName = "Kitchen", Document = badIndex }))).Code);
        // The format asks for argument {1}, but the line supplies only one argument.
        var badFormat = new Documents.TextDocument { Operations = [new Documents.PrintLineOperation(0, "x")], LineFormats = ["{1}"] };
        Assert.Equal(PrintingServiceErrorCode.InvalidTextDocument, (await Error(await server.Send(HttpMethod.Post, "api/print", new PrintDocument { PrinterName = "Kitchen", Document = badFormat }))).Code);
        // A PrintDocument with no Document at all is also an InvalidTextDocument.
        Assert.Equal(PrintingServiceErrorCode.InvalidTextDocument, (await Error(await server.Send(HttpMethod.Post, "api/print", new PrintDocument { PrinterName = "Kitchen" }))).Code);

        await server.Send(HttpMethod.Post, "api/printers/Kitchen/stop");
        // Printing to a stopped printer answers 500, not a client error, with PrinterStopped in
        // the body.
        var response = await server.Send(HttpMethod.Post, "api/print", new PrintDocument { PrinterName = "Kitchen", Document = new() });
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        error = await Error(response);
        Assert.Equal((PrintingServiceErrorCode.PrinterStopped, "Specified printer is stopped"), (error.Code, error.Message));
    }

    [Fact]
    public async Task ServiceAndPrintersStartAndStop()
    {
        await server.Send(HttpMethod.Post, "api/printers", EscPosPrinter("Kitchen", server.FilePath("k.bin")));
        Assert.True(await server.Get<bool>("api/service"));
        Assert.True(await server.Get<bool>("api/printers/Kitchen/ready"));
        Assert.Equal(PrinterStatus.Online, (await server.Get<PrinterStatusInfo>("api/printers/Kitchen/status")).Status);

        await server.Send(HttpMethod.Post, "api/printers/Kitchen/stop");
        Assert.False(await server.Get<bool>("api/printers/Kitchen/ready"));
        Assert.Equal(PrinterStatus.Stopped, (await server.Get<PrinterStatusInfo>("api/printers/Kitchen/status")).Status);
        await server.Send(HttpMethod.Post, "api/printers/Kitchen/start");
        Assert.True(await server.Get<bool>("api/printers/Kitchen/ready"));

        // Stopping the whole service makes every printer report not ready, even one not stopped on
        // its own.
        await server.Send(HttpMethod.Post, "api/service/stop");
        Assert.False(await server.Get<bool>("api/service"));
        Assert.False(await server.Get<bool>("api/printers/Kitchen/ready"));
        // Restarting the service brings back the readiness of printers that were running before it
        // stopped.
        await server.Send(HttpMethod.Post, "api/service/start");
        Assert.True(await server.Get<bool>("api/service"));
        Assert.True(await server.Get<bool>("api/printers/Kitchen/ready"));
    }

    [Fact]
    public async Task PortsAndPrinterTypesAreListed()
    {
        // Device files are created in the folder the server scans; hiddev0 must be left out of the
        // USB list.
        File.WriteAllText(Path.Combine(server.UsbFolder, "lp1"), "");
        File.WriteAllText(Path.Combine(server.UsbFolder, "lp0"), "");
        File.WriteAllText(Path.Combine(server.UsbFolder, "hiddev0"), "");
        // Exactly two printer types are registered, in this order.
        Assert.Equal(["EscPos", "Marvin"], await server.Get<List<string>>("api/printertypes"));
        // COM ports are whatever the host reports, so the test compares against
        // SerialPort.GetPortNames rather than a fixed list.
        Assert.Equal(System.IO.Ports.SerialPort.GetPortNames(), await server.Get<List<string>>("api/ports/com"));
        var usb = await server.Get<List<UsbPortInfo>>("api/ports/usb");
        // USB ports come back sorted by DeviceId, lp0 before lp1, although lp1 was written first.
        Assert.Equal(["lp0", "lp1"], usb.Select(x => x.DeviceId));
        Assert.Equal(Path.Combine(server.UsbFolder, "lp0"), usb[0].DevicePath);
    }

    [Fact]
    public async Task PrintersQueueAndSettingsSurviveARestart()
    {
        var escPos = EscPosPrinter("Kitchen", server.FilePath("k.bin"));
        var escPosSettings = (EscPosPrinterSettings)escPos.Settings!;
        // The Custom preset is set before the code page fields, so the values set next stay as
        // given.
        escPosSettings.CodePagesPreset = EscPosPrinterCodePagesPreset.Custom;
        escPosSettings.Cp852_Regular = 99;
        escPosSettings.PrintableCharsCondensed = 70;
        await server.Send(HttpMethod.Post, "api/printers", escPos);
        var marvinSettings = new EscPosGraphicsPrinterSettings { PrintMethod = EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_STORE2 };
        marvinSettings.PortSettings.PortType = PrinterPortType.TCP_IP;
        marvinSettings.PortSettings.NetworkPort.Host = "printer.local";
        await server.Send(HttpMethod.Post, "api/printers", new Printer { Name = "Bar", PrinterType = "Marvin", Settings = marvinSettings, Default = true });
        await server.Send(HttpMethod.Put, "api/settings", new Settings { Port = 7999, LogLevel = LogLevel.Info, LogPath = "x.log" });
        // Bar is stopped before its command is queued, so the queued entry stays in the queue.
        server.Service.StopPrinter("Bar");
        // The command is written straight into storage; AddPrinterCommand must assign Id, which
        // the queue entry then uses.
        var command = new PrinterCommand { PrinterId = server.Service.GetPrinterByName("Bar").Id, Description = "Receipt 7", Queued = DateTime.Now, Object = "{}" };
        server.Storage.AddPrinterCommand(command);
        server.Storage.AddPrinterCommandQueue(command.PrinterId, command.Id!.Value);

        // Everything checked below must come back from storage after the restart, not from memory.
        server.Restart();
        // Bar is stopped again after the restart, before its queue is read at 144.
        server.Service.StopPrinter("Bar");

        var kitchen = Assert.IsType<EscPosPrinterSettings>((await server.Get<Printer>("api/printers/Kitchen")).Settings);
        // Cp855_Regular was never set, so its value must come through unchanged; the file path is
        // compared by name only.
        Assert.Equal((EscPosPrinterCodePagesPreset.Custom, 99, 0x22, 70, "k.bin"), (kitchen.CodePagesPreset, kitchen.Cp852_Regular, kitchen.Cp855_Regular, kitchen.PrintableCharsCondensed, Path.GetFileName(kitchen.PortSettings.FilePort.FilePath)));
        var bar = await server.Get<Printer>("api/printers/Bar");
        var barSettings = Assert.IsType<EscPosGraphicsPrinterSettings>(bar.Settings);
        // Default = true given at creation must also survive, along with the TCP/IP host and the
        // print method.
        Assert.Equal((true, EscPosGraphicsPrinterPrintMethod.PRINT_IMAGE_STORE2, "printer.local"), (bar.Default, barSettings.PrintMethod, barSettings.PortSettings.NetworkPort.Host));
        Assert.Equal("Receipt 7", Assert.Single((await server.Get<PrinterDocumentsQueueResponse>("api/printers/Bar/queue")).Items).Description);
        var settings = await server.Get<Settings>("api/settings");
        Assert.Equal((7999, LogLevel.Info, "x.log"), (settings.Port, settings.LogLevel, settings.LogPath));
    }
}
