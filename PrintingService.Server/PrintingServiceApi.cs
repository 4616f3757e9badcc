/*
 * Keeps stored printers in step with in-memory background workers keyed by printer id, and lays
 * out text documents as plain lines. StartService and StopService walk the stored printers and
 * create or stop a PrinterWorker for each; the workers dictionary is the only record of which
 * printers are running and is locked on each access. Queuing a document resolves the printer (the
 * default one when no name is given), test-lays it out at 80 columns to reject bad input, stores a
 * command, adds it to the printer's queue and signals that printer's worker. Printer changes pass
 * ValidatePrinter against the registered types before storage sees them.
 */
using System.ComponentModel.DataAnnotations;
using System.IO.Ports;
using Newtonsoft.Json;
using PrintingService.Documents;
using PrintingService.Drivers;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using PrintingService.Drivers.EscPosPrinter.Abstractions;

namespace PrintingService;

/// <summary>
/// The printing service over its storage: printers, their workers and queues, and the service settings.
/// </summary>
public class PrintingServiceApi : IPrintingService
{
    /// <summary>
    /// Maps each accepted PrinterType value to a factory for its default settings; ValidatePrinter
    /// rejects any type not listed here, and GetPrinterTypes returns these keys.
    /// </summary>
    private static readonly Dictionary<string, Func<PrinterSettings>> printerTypes = new()
    {
        [EscPosPrinterSettings.PRINTER_TYPE] = () => new EscPosPrinterSettings(),
        [EscPosGraphicsPrinterSettings.PRINTER_TYPE] = () => new EscPosGraphicsPrinterSettings(),
    };

    private readonly IPrintingServiceStorage storage;
    private readonly ILogger<PrintingServiceApi> logger;
    private readonly string usbDeviceFolder;
    /// <summary>
    /// A printer counts as started exactly when its id has an entry here; every read and write
    /// locks this dictionary itself.
    /// </summary>
    private readonly Dictionary<int, PrinterWorker> workers = new();
    /// <summary>
    /// Written only by StartService and StopService; AddPrinter reads it to decide whether a new
    /// printer gets a worker at once.
    /// </summary>
    private bool serviceStarted;

    public PrintingServiceApi(IPrintingServiceStorage storage, IConfiguration configuration, ILogger<PrintingServiceApi> logger)
    {
        this.storage = storage;
        this.logger = logger;
        // GetUsbPorts scans this folder for device files.
        usbDeviceFolder = configuration["PrintingService:UsbDeviceFolder"] ?? "/dev/usb";
    }

    public void StartService()
    {
        foreach (var printer in storage.GetPrinters())
            StartPrinter(printer.Name!);
        // If any StartPrinter call throws, the loop ends early and the flag keeps its previous
        // value.
        serviceStarted = true;
    }

    public void StopService()
    {
        foreach (var printer in storage.GetPrinters())
            StopPrinter(printer.Name!);
        serviceStarted = false;
    }

    public bool IsServiceStarted() => serviceStarted;

    public void StartPrinter(string printerName)
    {
        var printer = GetPrinterByName(printerName);
        lock (workers)
        {
            // Checking and inserting under one lock keeps two concurrent starts from creating two
            // workers for one printer; starting a running printer does nothing.
            if (!workers.ContainsKey(printer.Id))
                workers[printer.Id] = new PrinterWorker(printer.Id, storage, GetUsbPorts, logger);
        }
    }

    public void StopPrinter(string printerName)
    {
        var printer = GetPrinterByName(printerName);
        PrinterWorker? worker;
        lock (workers)
        {
            // Stopping a printer with no worker returns quietly; Stop runs after the lock is
            // released, so other calls on workers are not held while it runs.
            if (workers.Remove(printer.Id, out worker) == false)
                return;
        }
        worker.Stop();
    }

    public void AddPrinter<T>(T printer) where T : Printer
    {
        // Validation may fill in default settings, which are then stored with the printer.
        ValidatePrinter(printer);
        if (storage.GetPrinterByName(printer.Name!) != null)
            throw new PrintingServiceException(PrintingServiceErrorCode.DuplicatePrinterName, printer.Name!);

        // Storage hands back the new id, which StartPrinter needs below to key the worker.
        printer.Id = storage.AddPrinter(printer);
        if (printer.Default)
            storage.SetAsDefault(printer.Name!);
        if (serviceStarted)
            StartPrinter(printer.Name!);
    }

    public int AutoAddPrinters()
    {
        // Collects the USB ids already claimed by stored printers; settings types without port
        // settings give null and are filtered out by the null-conditional check.
        var usedPorts = storage.GetPrinters().Select(x => GetPortSettings(x.Settings)).Where(x => x?.PortType == PrinterPortType.USB).Select(x => x!.UsbPort.UsbId).ToList();
        var added = 0;
        // Each unclaimed device becomes an EscPos printer named after it, e.g. device lp0 becomes
        // "USB printer lp0"; a name clash throws from AddPrinter, ending the loop with earlier
        // printers kept.
        foreach (var port in GetUsbPorts().Where(x => !usedPorts.Contains(x.DeviceId)))
        {
            var settings = new EscPosPrinterSettings();
            settings.PortSettings.PortType = PrinterPortType.USB;
            settings.PortSettings.UsbPort.UsbId = port.DeviceId;
            AddPrinter(new Printer { Name = "USB printer " + port.DeviceId, PrinterType = settings.PrinterType, Settings = settings });
            added++;
        }
        return added;
    }

    public void UpdatePrinter<T>(string printerOldName, T printer) where T : Printer
    {
        // Resolving the old name first means an unknown printer is reported before any validation
        // error.
        var stored = GetPrinterByName(printerOldName);
        ValidatePrinter(printer);
        // The name clash check runs only on rename, so saving a printer under its own name is
        // allowed.
        if (printer.Name != printerOldName && storage.GetPrinterByName(printer.Name!) != null)
            throw new PrintingServiceException(PrintingServiceErrorCode.DuplicatePrinterName, printer.Name!);

        // The stored id is carried over so storage updates the existing record rather than
        // matching by the new name.
        printer.Id = stored.Id;
        storage.UpdatePrinter(printer);
        if (printer.Default)
            storage.SetAsDefault(printer.Name!);
    }

    public void DeletePrinter(string printerName)
    {
        // The worker is stopped before the record goes; an unknown name throws here, so storage is
        // not touched.
        StopPrinter(printerName);
        storage.DeletePrinter(printerName);
    }

    public void QueueTextDocument(string printerName, TextDocument printDocument)
    {
        var printer = string.IsNullOrEmpty(printerName) ? GetDefaultPrinter() : GetPrinterByName(printerName);
        if (printDocument == null)
            throw new PrintingServiceException(PrintingServiceErrorCode.InvalidTextDocument);
        try
        {
            // Dry run whose lines are discarded; only format and index errors from the layout are
            // turned into InvalidTextDocument, others propagate.
            PrintTextDocumentToString(printDocument, 80);
        }
        catch (Exception e) when (e is FormatException or ArgumentOutOfRangeException)
        {
            throw new PrintingServiceException(PrintingServiceErrorCode.InvalidTextDocument, e);
        }

        PrinterWorker? worker;
        lock (workers)
        {
            // Without a running worker nothing is stored and the call fails with PrinterStopped.
            if (!workers.TryGetValue(printer.Id, out worker))
                throw new PrintingServiceException(PrintingServiceErrorCode.PrinterStopped);
        }

        var command = new PrinterCommand
        {
            PrinterId = printer.Id,
            CommandType = PrinterCommandType.PrintTextDocument,
            Object = JsonConvert.SerializeObject(printDocument, PrintingServiceStorage.JsonSettings),
            Description = printDocument.Description,
            User = printDocument.User,
            Queued = DateTime.Now,
            Status = PrinterCommandStatus.Queued
        };
        storage.AddPrinterCommand(command);
        // Reads the Id that AddPrinterCommand is relied on to fill in; the queue entry is added
        // only after the command record exists, then the worker is woken.
        storage.AddPrinterCommandQueue(printer.Id, command.Id!.Value);
        worker.Signal();
    }

    public IEnumerable<Printer> GetPrinters() => storage.GetPrinters();

    public IEnumerable<string> GetComPorts() => SerialPort.GetPortNames();

    public IEnumerable<UsbPortInfo> GetUsbPorts()
    {
        if (!Directory.Exists(usbDeviceFolder))
            return [];
        // Device files are sorted by path and the file name becomes the id, e.g. /dev/usb/lp0
        // gives DeviceId lp0.
        return Directory.GetFiles(usbDeviceFolder, "lp*").Order()
            .Select(path => new UsbPortInfo { DeviceId = Path.GetFileName(path), DevicePath = path, PortType = UsbPortType.UsbPrintingSupport }).ToList();
    }

    public Printer GetDefaultPrinter() =>
        storage.GetPrinters().FirstOrDefault(x => x.Default) ?? throw new PrintingServiceException(PrintingServiceErrorCode.DefaultPrinterNotDefined);

    public Printer GetPrinterByName(string printerName) =>
        storage.GetPrinterByName(printerName) ?? throw new PrintingServiceException(PrintingServiceErrorCode.PrinterDoesntExist, printerName);

    public void PrintTestDocument(string printerName, Abstractions.TestDocumentKind documentKind)
    {
        var printer = string.IsNullOrEmpty(printerName) ? GetDefaultPrinter() : GetPrinterByName(printerName);
        // Passing the resolved name through QueueTextDocument applies the same validation and
        // stopped-printer check to test documents.
        QueueTextDocument(printer.Name!, TestDocuments.Create(documentKind, printer));
    }

    public PrinterStatusInfo GetPrinterStatus(string printerName)
    {
        var printer = GetPrinterByName(printerName);
        lock (workers)
        {
            // A printer without a worker reports Stopped with empty details.
            return workers.TryGetValue(printer.Id, out var worker)
                ? new PrinterStatusInfo(worker.Status, worker.StatusDetails)
                : new PrinterStatusInfo(PrinterStatus.Stopped, "");
        }
    }

    public bool CanPrinterReceiveCommands(string printerName)
    {
        var printer = GetPrinterByName(printerName);
        lock (workers)
            return workers.ContainsKey(printer.Id);
    }

    public IEnumerable<PrinterCommandQueueItem> GetPrinterCommandQueue(string printerName) =>
        storage.GetPrinterCommandQueue(GetPrinterByName(printerName).Id);

    public void CancelPrinterCommands(string printerName, IEnumerable<int> commandId)
    {
        var printer = GetPrinterByName(printerName);
        // Ids not in this printer's queue are ignored; each matching command keeps its record,
        // marked Canceled, while its queue entry is deleted.
        foreach (var item in storage.GetPrinterCommandQueue(printer.Id).Where(x => commandId.Contains(x.PrinterCommandId)))
        {
            var command = storage.GetPrinterCommand(item.PrinterCommandId);
            command.Status = PrinterCommandStatus.Canceled;
            storage.UpdatePrinterCommand(command);
            storage.DeletePrinterCommandQueue(printer.Id, item.PrinterCommandId);
        }
    }

    public void CancelAllPrinterCommands(string printerName) =>
        CancelPrinterCommands(printerName, GetPrinterCommandQueue(printerName).Select(x => x.PrinterCommandId).ToList());

    /// <summary>
    /// Resolving through GetPrinterByName makes an unknown name throw before storage is called.
    /// </summary>
    public void SetAsDefault(string printerName) => storage.SetAsDefault(GetPrinterByName(printerName).Name!);

    public void UpdateSettings(Settings settings) => storage.UpdateSettings(settings);

    public Settings GetSettings() => storage.GetSettings();

    public IEnumerable<string> GetPrinterTypes() => printerTypes.Keys;

    /// <summary>
    /// Lays out a document as text lines of lineWidth characters, each starting with indent spaces.
    /// </summary>
    public IEnumerable<string> PrintTextDocumentToString(TextDocument printDocument, int lineWidth, int indent = 0)
    {
        // ToList runs the lazy iterators now, so layout exceptions surface inside this call, where
        // QueueTextDocument's try block can catch them.
        return printDocument.Operations.SelectMany(operation => PrintOperationToString(printDocument, operation, lineWidth, indent)).ToList();
    }

    /// <summary>
    /// The lines of one operation: a line's format filled with its cells and wrapped, a divider over the line, empty lines
    /// for a line feed; other operations give none.
    /// </summary>
    public static IEnumerable<string> PrintOperationToString(TextDocument document, TextDocumentOperation operation, int lineWidth, int indent = 0)
    {
        var prefix = new string(' ', indent);
        // Text width is the line width minus the indent, at least 1; e.g. lineWidth 80 and indent
        // 4 give four leading spaces and 76 characters of text.
        var width = Math.Max(1, lineWidth - indent);
        switch (operation)
        {
            case PrintLineOperation line:
                // Missing cell values count as no format arguments.
                var text = string.Format(document.LineFormats[line.FormatIndex], line.CellValues ?? Array.Empty<string>());
                // Carriage returns are dropped and each newline-separated piece is cut into
                // width-sized slices; the i == 0 test makes an empty piece still yield one line.
                // With width 76 a 100-character piece gives slices 0–75 and 76–99.
                foreach (var part in text.Replace("\r", "").Split('\n'))
                    for (int i = 0; i == 0 || i < part.Length; i += width)
                        yield return prefix + part.Substring(i, Math.Min(width, part.Length - i));
                break;
            case PrintDividerOperation divider:
                // A divider fills the whole text width with one character.
                yield return prefix + new string(divider.DividerChar, width);
                break;
            case LineFeedOperation lineFeed:
                // Line feeds yield unindented empty lines; a count of zero or less yields none.
                for (int i = 0; i < lineFeed.LineCount; i++)
                    yield return "";
                break;
        }
    }

    /// <summary>
    /// Unknown or null settings give null, which AutoAddPrinters filters out.
    /// </summary>
    internal static PrinterPortSettings? GetPortSettings(PrinterSettings? settings) => settings switch
    {
        EscPosPrinterSettings escPos => escPos.PortSettings,
        EscPosGraphicsPrinterSettings graphics => graphics.PortSettings,
        _ => null
    };

    /// <summary>
    /// Name and type are required, the type must be known and match the settings; missing settings get the type's defaults.
    /// </summary>
    private static void ValidatePrinter(Printer printer)
    {
        // Runs the data-annotation checks on all properties, then requires a registered type;
        // either failure gives InvalidPrinterParameters.
        if (printer == null || !Validator.TryValidateObject(printer, new ValidationContext(printer), null, true)
            || !printerTypes.TryGetValue(printer.PrinterType!, out var createSettings))
            throw new PrintingServiceException(PrintingServiceErrorCode.InvalidPrinterParameters);

        // Only missing settings get the type's defaults; supplied settings must report the same
        // type as the printer.
        printer.Settings ??= createSettings();
        if (printer.Settings.PrinterType != printer.PrinterType)
            throw new PrintingServiceException(PrintingServiceErrorCode.InvalidPrinterParameters);
    }
}
