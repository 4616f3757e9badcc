/*
 * bUnit tests that render each client page inside MainLayout, using the client services the
 * program registers, pointed at a live TestServer. Tests usually set up printers directly through
 * server.Service, render a page, then drive its inputs by raising their ValueChanged callbacks or
 * by clicking buttons. Results are checked either in the markup or back in the service. Server
 * calls run asynchronously, so checks use WaitForAssertion or SpinWait bounded by Wait. JavaScript
 * interop is loose, with confirm answering true, so confirmation prompts proceed and calls such as
 * alert are recorded in JSInterop.Invocations for counting.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using PrintingService.Client.Pages;
using PrintingService.Client.Shared;
using PrintingService.Drivers;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using PrintingService.Drivers.EscPosPrinter.Abstractions;
using GraphicsSettingsView = PrintingService.Client.Pages.PrinterSettings.EscPosGraphicsPrinterSettings;

namespace PrintingService.Tests;

/// <summary>
/// Each screen in the layout, with the client services the program registers, against the real server.
/// </summary>
public class ScreenTests : TestContext
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
    private readonly TestServer server = new();

    public ScreenTests()
    {
        // Loose mode lets unplanned JavaScript calls such as alert succeed while still being
        // recorded; the confirm setup makes every confirmation answer yes.
        JSInterop.Mode = JSRuntimeMode.Loose;
        JSInterop.Setup<bool>("confirm", _ => true).SetResult(true);
        // Registers the client services on bUnit's container so that the rendered pages talk to
        // this test's server.
        server.AddClientServices(Services);
    }

    protected override void Dispose(bool disposing)
    {
        // The bUnit context is disposed before the server it calls.
        base.Dispose(disposing);
        server.Dispose();
    }

    /// <summary>
    /// Renders the page as the Body of MainLayout, so layout services and cascades are present, and
    /// passes each parameter as an attribute on the page.
    /// </summary>
    private IRenderedComponent<MainLayout> Render<TPage>(params (string Name, object Value)[] parameters) where TPage : IComponent =>
        RenderComponent<MainLayout>(layout => layout.Add(x => x.Body, builder =>
        {
            builder.OpenComponent<TPage>(0);
            foreach (var (name, value) in parameters)
                builder.AddAttribute(1, name, value);
            builder.CloseComponent();
        }));

    /// <summary>
    /// Adds an EscPos printer writing to name + ".bin" straight through the service, without going
    /// through HTTP or the UI.
    /// </summary>
    private Printer AddFilePrinter(string name, bool isDefault = false, string? description = null)
    {
        var settings = new EscPosPrinterSettings();
        settings.PortSettings.PortType = PrinterPortType.FILE;
        settings.PortSettings.FilePort.FilePath = server.FilePath(name + ".bin");
        var printer = new Printer { Name = name, Description = description, PrinterType = "EscPos", Settings = settings, Default = isDefault };
        server.Service.AddPrinter(printer);
        return printer;
    }

    /// <summary>
    /// Finds the single TComponent whose Label property equals label and invokes its ValueChanged
    /// callback on the renderer's dispatcher, blocking until it completes. It throws if no input,
    /// or more than one, has that label, and T must match the callback's type for the cast to
    /// succeed.
    /// </summary>
    private static void Set<TComponent, T>(IRenderedComponent<MainLayout> page, string label, T value) where TComponent : IComponent
    {
        var input = page.FindComponents<TComponent>().Single(x => (string?)x.Instance.GetType().GetProperty("Label")!.GetValue(x.Instance) == label);
        var changed = (EventCallback<T>)input.Instance.GetType().GetProperty("ValueChanged")!.GetValue(input.Instance)!;
        page.InvokeAsync(() => changed.InvokeAsync(value)).Wait();
    }

    private static void Click(IRenderedComponent<MainLayout> page, string icon)
    {
        // The button is looked up again on each call because a re-render may replace the component
        // the previous lookup returned.
        IRenderedComponent<MudIconButton> Button() => page.FindComponents<MudIconButton>().First(x => x.Instance.Icon == icon);
        // Waits until the page re-enables the button, since it is disabled while an earlier call
        // is still running.
        page.WaitForAssertion(() => Assert.False(Button().Instance.Disabled), Wait);
        Button().Find("button").Click();
    }

    /// <summary>
    /// Pages are expected to navigate away after a successful save, so any entry in the fake
    /// navigation history counts as done.
    /// </summary>
    private void WaitForNavigationHome() =>
        Assert.True(SpinWait.SpinUntil(() => Services.GetRequiredService<FakeNavigationManager>().History.Any(), Wait));

    [Fact]
    public void IndexListsPrintersWithTheirDefaultMark()
    {
        AddFilePrinter("Kitchen", description: "Hot food");
        AddFilePrinter("Bar", isDefault: true);
        var page = Render<Client.Pages.Index>();
        page.WaitForAssertion(() => Assert.Contains("Hot food", page.Markup), Wait);
        var rows = page.FindAll("tbody tr").Select(x => x.TextContent).ToList();
        Assert.Contains(rows, x => x.Contains("Kitchen"));
        Assert.Contains(rows, x => x.Contains("Bar"));
        // Only Bar is default, so exactly one filled checkbox icon is expected.
        Assert.Single(page.FindComponents<MudIconButton>(), x => x.Instance.Icon == Icons.Material.Filled.CheckBox);
    }

    [Fact]
    public void AddPrinterSavesAMarvinPrinterWithItsPortSettings()
    {
        // These two device files let the USB port editor list lp0 and lp1 further down.
        File.WriteAllText(Path.Combine(server.UsbFolder, "lp0"), "");
        File.WriteAllText(Path.Combine(server.UsbFolder, "lp1"), "");
        var page = Render<AddPrinter>();
        Set<PSInputText, string>(page, "Name", "Bar");
        Set<PSInputText, string>(page, "Description", "Drinks");
        // Choosing "Marvin" is expected to swap in the graphics printer settings editor before its
        // fields are set.
        Set<PSInputSelect<string>, string>(page, "Select printer type", "Marvin");
        page.WaitForAssertion(() => page.FindComponent<GraphicsSettingsView>(), Wait);
        Set<PSInputSelect<EscPosGraphicsPrinterWidthPreset>, EscPosGraphicsPrinterWidthPreset>(page, "Width preset", EscPosGraphicsPrinterWidthPreset.Preset_57_32);
        Set<PSInputSelect<EscPosGraphicsPrinterCommandsPreset>, EscPosGraphicsPrinterCommandsPreset>(page, "Commands preset", EscPosGraphicsPrinterCommandsPreset.Custom);
        Set<PSInputNumber<int>, int>(page, "Chunk height split (0 - unlimited)", 48);
        // Each port type is expected to show exactly one editor of its own type. Parity is set
        // only while COM is selected, and the final check reads it back after switching to FILE,
        // showing that settings for other port types are kept.
        foreach (var (portType, editor) in new[] { (PrinterPortType.COM, typeof(Client.Pages.PrinterSettings.ComPortSettings)), (PrinterPortType.LPT, typeof(Client.Pages.PrinterSettings.LptPortSettings)),
                     (PrinterPortType.TCP_IP, typeof(Client.Pages.PrinterSettings.NetworkPortSettings)), (PrinterPortType.USB, typeof(Client.Pages.PrinterSettings.UsbPortSettings)), (PrinterPortType.FILE, typeof(Client.Pages.PrinterSettings.FilePortSettings)) })
        {
            Set<PSInputSelect<PrinterPortType>, PrinterPortType>(page, "Port Type", portType);
            Assert.Single(page.FindComponents<ComponentBase>(), x => x.Instance.GetType() == editor);
            if (portType == PrinterPortType.COM)
                Set<PSInputCheckbox, bool>(page, "Check parity", true);
        }
        Set<PSInputSelect<PrinterPortType>, PrinterPortType>(page, "Port Type", PrinterPortType.USB);
        // The last string select on the page is taken to be the USB device list; opening its menu
        // should list only the two device files.
        page.InvokeAsync(() => page.FindComponents<MudSelect<string>>().Last().Instance.OpenMenu()).Wait();
        page.WaitForAssertion(() => Assert.Equal(["lp0", "lp1"], page.FindAll(".mud-list-item").Select(x => x.TextContent.Trim()).Where(x => x.StartsWith("lp"))), Wait);
        Set<PSInputSelect<PrinterPortType>, PrinterPortType>(page, "Port Type", PrinterPortType.FILE);
        Set<PSInputText, string>(page, "File path", "/tmp/bar.bin");
        page.FindAll("button").First(x => x.TextContent.Contains("Save")).Click();
        WaitForNavigationHome();

        var printer = server.Service.GetPrinterByName("Bar");
        var settings = Assert.IsType<EscPosGraphicsPrinterSettings>(printer.Settings);
        // 32 regular characters comes from Preset_57_32, and 48 is the chunk height typed above.
        // Output is expected to remain enabled.
        Assert.Equal(("Drinks", 32, 48, "/tmp/bar.bin", true, false), (printer.Description, settings.PrintableCharsRegular, settings.ChunkHeight, settings.PortSettings.FilePort.FilePath,
            settings.PortSettings.ComPort.CheckParity, printer.DisableOutput));
    }

    [Fact]
    public void AddPrinterShowsAServiceErrorAsAnAlert()
    {
        AddFilePrinter("Bar");
        var page = Render<AddPrinter>();
        Set<PSInputText, string>(page, "Name", "Bar");
        // The type is chosen, cleared and chosen again before saving; the service is expected to
        // reject the duplicate name, and the page to show its message.
        Set<PSInputSelect<string>, string>(page, "Select printer type", "EscPos");
        Set<PSInputSelect<string>, string>(page, "Select printer type", null!);
        Set<PSInputSelect<string>, string>(page, "Select printer type", "EscPos");
        page.FindAll("button").First(x => x.TextContent.Contains("Save")).Click();
        page.WaitForAssertion(() => Assert.Contains("Printer with specified name already exists: Bar", page.Markup), Wait);
    }

    [Fact]
    public void EditPrinterLoadsSavesAndRenames()
    {
        var settings = new EscPosGraphicsPrinterSettings { Dpi = 300 };
        server.Service.AddPrinter(new Printer { Name = "Bar", PrinterType = "Marvin", Settings = settings });
        // printerName is the route parameter the edit page loads from; the expected Dpi of 300
        // shows the stored settings were read.
        var page = Render<EditPrinter>(("printerName", "Bar"));
        page.WaitForAssertion(() => Assert.Equal("300", page.FindComponents<PSInputNumber<int>>().Single(x => x.Instance.Label == "Dpi").Instance.Value.ToString()), Wait);
        Set<PSInputText, string>(page, "Name", "Terrace");
        Set<PSInputNumber<int>, int>(page, "Dpi", 200);
        page.FindAll("button").First(x => x.TextContent.Contains("Save")).Click();
        WaitForNavigationHome();

        Assert.Equal(200, Assert.IsType<EscPosGraphicsPrinterSettings>(server.Service.GetPrinterByName("Terrace").Settings).Dpi);
        // Saving under a new name is expected to leave no printer under the old one.
        Assert.DoesNotContain(server.Service.GetPrinters(), x => x.Name == "Bar");
    }

    [Fact]
    public void IndexDeletesSetsDefaultAndAutoAddsPrinters()
    {
        AddFilePrinter("Kitchen");
        var page = Render<Client.Pages.Index>();
        page.WaitForAssertion(() => Assert.Contains("Kitchen", page.Markup), Wait);

        // The only printer is not default, so the first blank checkbox belongs to Kitchen.
        Click(page, Icons.Material.Filled.CheckBoxOutlineBlank);
        Assert.True(SpinWait.SpinUntil(() => server.Service.GetPrinterByName("Kitchen").Default, Wait));

        File.WriteAllText(Path.Combine(server.UsbFolder, "lp0"), "");
        File.WriteAllText(Path.Combine(server.UsbFolder, "lp1"), "");
        page.FindAll("button").First(x => x.TextContent.Contains("Auto add printers")).Click();
        // Rows are counted by "printer", which matches the two auto-added USB printers, or by
        // "Kitchen", giving 3 in total.
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tr").Count(x => x.TextContent.Contains("printer") || x.TextContent.Contains("Kitchen"))), Wait);

        Click(page, Icons.Material.Filled.Delete);
        Assert.True(SpinWait.SpinUntil(() => !server.Service.GetPrinters().Any(x => x.Name == "Kitchen"), Wait));
        page.WaitForAssertion(() => Assert.DoesNotContain("Kitchen", page.Markup), Wait);
    }

    [Fact]
    public void IndexAlertsAndReenablesItsButtonsWhenTheServiceFails()
    {
        // A printer already holding the name auto-add would generate makes auto-add fail with an
        // "already exists" alert.
        AddFilePrinter("USB printer lp0");
        File.WriteAllText(Path.Combine(server.UsbFolder, "lp0"), "");
        var page = Render<Client.Pages.Index>();
        page.WaitForAssertion(() => Assert.Contains("USB printer lp0", page.Markup), Wait);
        page.FindAll("button").First(x => x.TextContent.Contains("Auto add printers")).Click();
        page.WaitForAssertion(() => Assert.Contains("already exists", (string)JSInterop.Invocations["alert"].Single().Arguments[0]!), Wait);

        // Deleting the printer behind the page's back makes both set-default and delete fail. Each
        // click is expected to raise one more alert and to re-enable its button afterwards.
        server.Service.DeletePrinter("USB printer lp0");
        foreach (var icon in new[] { Icons.Material.Filled.CheckBoxOutlineBlank, Icons.Material.Filled.Delete })
        {
            var alerts = JSInterop.Invocations["alert"].Count;
            Click(page, icon);
            page.WaitForAssertion(() => Assert.False(page.FindComponents<MudIconButton>().First(x => x.Instance.Icon == icon).Instance.Disabled), Wait);
            Assert.Equal(alerts + 1, JSInterop.Invocations["alert"].Count);
        }
    }

    [Fact]
    public void IndexPrintsTheThreeTestDocuments()
    {
        AddFilePrinter("Kitchen");
        var file = server.FilePath("Kitchen.bin");
        var page = Render<Client.Pages.Index>();
        page.WaitForAssertion(() => Assert.Contains("Kitchen", page.Markup), Wait);
        // Each icon prints one test document. The file length is measured before each click, so
        // each one must add its own bytes.
        foreach (var icon in new[] { Icons.Material.Filled.Print, Icons.Material.Filled.FormatListNumbered, Icons.Material.Filled.FontDownload })
        {
            var length = File.Exists(file) ? new FileInfo(file).Length : 0;
            Click(page, icon);
            Assert.True(SpinWait.SpinUntil(() => File.Exists(file) && new FileInfo(file).Length > length, Wait));
        }
        // Latin1 maps every byte to a character, so the binary file can be searched for its ASCII
        // text.
        var text = System.Text.Encoding.Latin1.GetString(File.ReadAllBytes(file));
        Assert.Contains("Kitchen", text);
        Assert.Contains("Code page 1251", text);
    }

    [Fact]
    public void StatusShowsTheQueueAndCancelsOneAndAll()
    {
        foreach (var (name, receipts) in new[] { ("Kitchen", new[] { "Receipt 1", "Receipt 2", "Receipt 3" }), ("Bar", new[] { "Receipt B" }) })
        {
            var settings = new EscPosPrinterSettings();
            settings.PortSettings.PortType = PrinterPortType.FILE;
            // The folder does not exist, so writing fails, the printers go Offline, and their
            // documents stay queued for the status view.
            settings.PortSettings.FilePort.FilePath = server.FilePath("missing/k.bin");
            server.Service.AddPrinter(new Printer { Name = name, PrinterType = "EscPos", Settings = settings });
            foreach (var receipt in receipts)
                server.Service.QueueTextDocument(name, new Documents.TextDocument("Anna", receipt));
            Assert.True(SpinWait.SpinUntil(() => server.Service.GetPrinterStatus(name).Status == PrinterStatus.Offline, Wait));
        }

        var page = Render<Client.Pages.Index>();
        page.WaitForAssertion(() => Assert.Contains("Kitchen", page.Markup), Wait);
        // The dropdown opens the Status view for the first printer, which is expected to be
        // Kitchen with its three queued receipts.
        Click(page, Icons.Material.Filled.ArrowDropDown);
        page.WaitForAssertion(() => Assert.Equal(3, page.FindComponent<Status>().FindAll("tbody tr").Count), Wait);
        Assert.Contains("Status: Offline", page.Markup);
        Assert.Contains("Receipt 2", page.Markup);

        // The Clear button cancels a single queued document, leaving two rows.
        Click(page, Icons.Material.Filled.Clear);
        page.WaitForAssertion(() => Assert.Equal(2, page.FindComponent<Status>().FindAll("tbody tr").Count), Wait);
        page.FindAll("button").First(x => x.TextContent.Contains("Cancel All")).Click();
        page.WaitForAssertion(() => Assert.Empty(server.Service.GetPrinterCommandQueue("Kitchen")), Wait);

        // The same status row shown for another printer reloads its queue.
        var status = page.FindComponent<Status>();
        // Parameters are changed only once the first load has finished, so the reload for Bar is
        // not mixed with it.
        status.WaitForAssertion(() => Assert.Empty(status.FindComponents<MudProgressCircular>()), Wait);
        status.SetParametersAndRender(x => x.Add(p => p.PrinterName, "Bar"));
        status.WaitForAssertion(() => Assert.Contains("Receipt B", status.Markup), Wait);
        server.Service.DeletePrinter("Bar");
        // Bar no longer exists on the server, so Cancel All fails; this is expected to be the only
        // alert in the whole test.
        status.FindAll("button").First(x => x.TextContent.Contains("Cancel All")).Click();
        status.WaitForAssertion(() => Assert.Empty(status.FindComponents<MudProgressCircular>()), Wait);
        Assert.Single(JSInterop.Invocations["alert"]);
    }

    [Fact]
    public void SettingsLoadAndSave()
    {
        server.Service.UpdateSettings(new Settings { Port = 7600, LogLevel = LogLevel.Info, LogPath = "a.log" });
        var page = Render<SettingsView>();
        // The first numeric input on the page is expected to be the port, loaded from the stored
        // settings.
        page.WaitForAssertion(() => Assert.Equal(7600, page.FindComponent<PSInputNumber<int>>().Instance.Value), Wait);
        Assert.Equal(LogLevel.Info, page.FindComponent<PSInputSelect<LogLevel>>().Instance.Value);
        Set<PSInputNumber<int>, int>(page, "Port", 7700);
        Set<PSInputSelect<LogLevel>, LogLevel>(page, "Log Level", LogLevel.Error);
        Set<PSInputText, string>(page, "Log path", "b.log");
        page.FindAll("button").First(x => x.TextContent.Contains("Save")).Click();
        // Saving is expected to navigate away; the stored values are checked afterwards.
        WaitForNavigationHome();

        var settings = server.Service.GetSettings();
        Assert.Equal((7700, LogLevel.Error, "b.log"), (settings.Port, settings.LogLevel, settings.LogPath));
    }
}
