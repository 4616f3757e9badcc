/*
 * Tests how the storage filters and deletes commands, using a database file in its own temporary
 * folder. The constructor opens and initializes the storage, each test adds commands through Add,
 * and Dispose closes the storage before removing the folder.
 */
using Microsoft.Extensions.Configuration;

namespace PrintingService.Tests;

public class StorageTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own folder and database
    /// file.
    /// </summary>
    private readonly string path = Path.Combine(Directory.CreateTempSubdirectory("storage").FullName, "test.db");
    private readonly PrintingServiceStorage storage;

    public StorageTests()
    {
        storage = new PrintingServiceStorage(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?> { ["PrintingService:StoragePath"] = path }).Build());
        storage.Init();
    }

    public void Dispose()
    {
        storage.Dispose();
        // The storage is disposed first, so its database file is released before the folder is
        // deleted.
        Directory.Delete(Path.GetDirectoryName(path)!, true);
    }

    private PrinterCommand Add(int printerId, PrinterCommandStatus status, DateTime queued)
    {
        var command = new PrinterCommand { PrinterId = printerId, Status = status, Queued = queued };
        storage.AddPrinterCommand(command);
        return command;
    }

    [Fact]
    public void CommandsAreFilteredAndDeletedByPrinterAndStatus()
    {
        Assert.Equal(7560, storage.GetSettings().Port);
        var day = new DateTime(2026, 12, 1);
        var queued = Add(1, PrinterCommandStatus.Queued, day);
        var executed = Add(1, PrinterCommandStatus.Executed, day.AddDays(1));
        var canceled = Add(1, PrinterCommandStatus.Canceled, day.AddDays(2));
        var otherPrinter = Add(2, PrinterCommandStatus.Executed, day.AddDays(1));
        // Ids are assigned 1 to 4 in insert order across both printers, and AddPrinterCommand
        // writes them back into the objects passed in.
        Assert.Equal([1, 2, 3, 4], new[] { queued, executed, canceled, otherPrinter }.Select(x => x.Id!.Value));

        Assert.Equal([executed.Id], storage.GetPrinterCommands(1, PrinterCommandStatus.Executed).Select(x => x.Id));
        // Date bounds are inclusive: fromDate day+1 keeps executed (day+1) and canceled (day+2),
        // and toDate day+1 below keeps queued (day) and executed.
        Assert.Equal([executed.Id, canceled.Id], storage.GetPrinterCommands(1, fromDate: day.AddDays(1)).Select(x => x.Id));
        Assert.Equal([queued.Id, executed.Id], storage.GetPrinterCommands(1, toDate: day.AddDays(1)).Select(x => x.Id));

        // A delete needs the status to match: queued has status Queued, so this call removes
        // nothing, and the Queued batch delete below removes queued but not canceled.
        storage.DeletePrinterCommand(1, queued.Id!.Value, PrinterCommandStatus.Executed);
        storage.DeleteAllPrinterCommands(1, PrinterCommandStatus.Executed);
        Assert.Equal([queued.Id, canceled.Id], storage.GetPrinterCommands(1).Select(x => x.Id));
        storage.DeletePrinterCommands(1, [queued.Id!.Value, canceled.Id!.Value], PrinterCommandStatus.Queued);
        Assert.Equal([canceled.Id], storage.GetPrinterCommands(1).Select(x => x.Id));
        // Printer 2's executed command survives DeleteAllPrinterCommands for printer 1.
        Assert.Single(storage.GetPrinterCommands(2));

        var loaded = new PrinterCommand();
        storage.LoadPrinterCommand(canceled.Id!.Value, loaded);
        Assert.Equal((PrinterCommandStatus.Canceled, day.AddDays(2)), (loaded.Status, loaded.Queued));
    }
}
