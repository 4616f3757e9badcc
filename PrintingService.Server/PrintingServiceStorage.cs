/*
 * Keeps the service's data in one LiteDB file, with a collection each for settings, printers,
 * commands, per-printer queue entries, document statuses and printer documents. Init must run
 * before any other member, because it opens the database and fills the collection fields. Queue
 * entries are light records that point at commands by id; readers list them in queue order and
 * load the full commands from the commands collection. Several updates load a record, change it
 * and write it back, with no transaction unless the caller opens one.
 */
using LiteDB;
using Newtonsoft.Json;
using PrintingService.Documents;

namespace PrintingService;

/// <summary>
/// IPrintingServiceStorage over a LiteDB file. Printer settings are kept as JSON with their concrete type.
/// </summary>
public class PrintingServiceStorage : IPrintingServiceStorage
{
    public static readonly JsonSerializerSettings JsonSettings = new() { TypeNameHandling = TypeNameHandling.Auto };

    private readonly string path;
    private LiteDatabase db = null!;
    private ILiteCollection<Settings> settings = null!;
    private ILiteCollection<Printer> printers = null!;
    private ILiteCollection<PrinterCommand> commands = null!;
    private ILiteCollection<PrinterCommandQueueItem> queue = null!;
    private ILiteCollection<TextDocumentStatus> statuses = null!;
    private ILiteCollection<PrinterDocument> documents = null!;

    public PrintingServiceStorage(IConfiguration configuration)
    {
        // When no storage path is configured, this relative default resolves against the process's
        // working directory.
        path = configuration["PrintingService:StoragePath"] ?? "printingservice.db";
    }

    public void Init()
    {
        var mapper = new BsonMapper();
        // PrinterSettings has separate classes for ESC/POS and graphics printers. It is stored as
        // a JSON string carrying its type name, and the same JsonSettings read it back as the
        // right class.
        mapper.RegisterType<PrinterSettings?>(
            value => JsonConvert.SerializeObject(value, typeof(PrinterSettings), JsonSettings),
            bson => JsonConvert.DeserializeObject<PrinterSettings>(bson.AsString, JsonSettings));
        // Queue entries and statuses use the command id as their key with no auto id, so one
        // command has at most one queue entry and one status.
        mapper.Entity<PrinterCommandQueueItem>().Id(x => x.PrinterCommandId, false);
        mapper.Entity<TextDocumentStatus>().Id(x => x.Id, false);

        db = new LiteDatabase(path, mapper);
        settings = db.GetCollection<Settings>("settings");
        // Printers and commands get ascending Int32 ids assigned on insert.
        printers = db.GetCollection<Printer>("printers", BsonAutoId.Int32);
        commands = db.GetCollection<PrinterCommand>("commands", BsonAutoId.Int32);
        queue = db.GetCollection<PrinterCommandQueueItem>("queue");
        statuses = db.GetCollection<TextDocumentStatus>("statuses");
        documents = db.GetCollection<PrinterDocument>("documents");
        // The unique index makes inserting or renaming a printer to a name already in use throw.
        printers.EnsureIndex(x => x.Name, true);
        commands.EnsureIndex(x => x.PrinterId);
        queue.EnsureIndex(x => x.PrinterId);
    }

    public void Dispose() => db?.Dispose();

    public bool BeginTrans() => db.BeginTrans();

    public bool Commit() => db.Commit();

    public bool Rollback() => db.Rollback();

    /// <summary>
    /// The settings live as a single document with id 1. Before the first save, a default Settings
    /// is returned without being stored.
    /// </summary>
    public Settings GetSettings() => settings.FindById(1) ?? new Settings();

    public void UpdateSettings(Settings value) => settings.Upsert(1, value);

    public Printer GetPrinter(int printerId) => printers.FindById(printerId);

    public Printer GetPrinterByName(string printerName) => printers.FindOne(x => x.Name == printerName);

    public IEnumerable<Printer> GetPrinters() => printers.FindAll().ToList();

    public IEnumerable<int> GetPrinterIds() => printers.FindAll().Select(x => x.Id).ToList();

    public int AddPrinter(Printer printer) => printers.Insert(printer).AsInt32;

    public void UpdatePrinter(Printer printer) => printers.Update(printer);

    public void DeletePrinter(string printerName)
    {
        var printerId = GetPrinterIdByName(printerName);
        printers.Delete(printerId);
        queue.DeleteMany(x => x.PrinterId == printerId);
    }

    /// <summary>
    /// 0 stands for no such printer, since auto ids start at 1.
    /// </summary>
    public int GetPrinterIdByName(string printerName) => GetPrinterByName(printerName)?.Id ?? 0;

    public void SetAsDefault(string printerName)
    {
        // Every printer is rewritten: the named one becomes default and all others lose it, so an
        // unknown name leaves no printer as default.
        foreach (var printer in printers.FindAll().ToList())
        {
            printer.Default = printer.Name == printerName;
            printers.Update(printer);
        }
    }

    public void AddPrinterCommandQueue(int printerId, int printerCommandId)
    {
        var command = GetPrinterCommand(printerCommandId);
        // The entry copies description, user and queue time from the stored command, so the queue
        // can be listed without loading commands. Upserting on the command id replaces any earlier
        // entry for that command.
        queue.Upsert(new PrinterCommandQueueItem
        {
            PrinterId = printerId,
            PrinterCommandId = printerCommandId,
            Description = command.Description,
            User = command.User,
            Queued = command.Queued
        });
    }

    public IEnumerable<PrinterCommandQueueItem> GetPrinterCommandQueue(int printerId) =>
        queue.Find(x => x.PrinterId == printerId).OrderBy(x => x.Queued).ThenBy(x => x.PrinterCommandId).ToList();

    public IEnumerable<PrinterCommand> LoadCommandQueue(int printerId) =>
        GetPrinterCommandQueue(printerId).Select(x => GetPrinterCommand(x.PrinterCommandId)).ToList();

    public PrinterCommand GetPrinterCommand(int printerCommandId) => commands.FindById(printerCommandId);

    public void AddPrinterCommand(PrinterCommand printerCommand)
    {
        // A null Id would be stored as a null _id, so the document goes in without one and gets the next number.
        var document = db.Mapper.ToDocument(printerCommand);
        document.Remove("_id");
        // The new id is written back into the caller's object.
        printerCommand.Id = db.GetCollection("commands", BsonAutoId.Int32).Insert(document).AsInt32;
    }

    public void UpdatePrinterCommand(PrinterCommand printerCommand) => commands.Update(printerCommand);

    public void DeletePrinterCommandQueue(int printerId, int commandId) =>
        queue.DeleteMany(x => x.PrinterId == printerId && x.PrinterCommandId == commandId);

    public IEnumerable<PrinterCommand> GetPrinterCommands(int printerId, PrinterCommandStatus? status = null, DateTime? fromDate = null, DateTime? toDate = null) =>
        commands.Find(x => x.PrinterId == printerId).Where(x =>
            (status == null || x.Status == status) && (fromDate == null || x.Queued >= fromDate) && (toDate == null || x.Queued <= toDate)).OrderBy(x => x.Id).ToList();

    /// <summary>
    /// Only commands in the given status are deleted; a command in another state survives.
    /// </summary>
    public void DeleteAllPrinterCommands(int printerId, PrinterCommandStatus status) =>
        commands.DeleteMany(x => x.PrinterId == printerId && x.Status == status);

    public void DeletePrinterCommand(int printerId, int printerCommandId, PrinterCommandStatus status) =>
        commands.DeleteMany(x => x.PrinterId == printerId && x.Id == printerCommandId && x.Status == status);

    public void DeletePrinterCommands(int printerId, IEnumerable<int> commandIds, PrinterCommandStatus status)
    {
        foreach (var commandId in commandIds)
            DeletePrinterCommand(printerId, commandId, status);
    }

    public void LoadPrinterCommand(int printerCommandId, PrinterCommand command)
    {
        var stored = GetPrinterCommand(printerCommandId);
        // Every public property of the given instance is overwritten with the stored values.
        foreach (var property in typeof(PrinterCommand).GetProperties())
            property.SetValue(command, property.GetValue(stored));
    }

    public void PrinterCommandFinished(int printerCommandId, DateTime finished)
    {
        var command = GetPrinterCommand(printerCommandId);
        command.Finished = finished;
        commands.Update(command);
    }

    public void PrinterCommandStarted(int printerCommandId, DateTime started)
    {
        var command = GetPrinterCommand(printerCommandId);
        command.Started = started;
        commands.Update(command);
    }

    public void AddPrinterDocument(PrinterDocument printerDocument) => documents.Insert(printerDocument);

    /// <summary>
    /// PrinterDocument carries no id, so an update stores the document as a new record.
    /// </summary>
    public void UpdatePrinterDocument(PrinterDocument printerDocument) => documents.Upsert(printerDocument);

    public IEnumerable<PrinterDocument> GetPrinterDocuments() => documents.FindAll().ToList();

    public TextDocumentStatus GetTextDocumentStatus(int printerCommandId) =>
        statuses.FindById(printerCommandId) ?? new TextDocumentStatus { Id = printerCommandId };

    public void UpdateTextDocumentStatus(TextDocumentStatus textDocumentState) => statuses.Upsert(textDocumentState);
}
