/*
 * Each worker loops on a background task started by its constructor and reads the printer's stored
 * queue afresh on every pass. Signal wakes the loop when the queue was empty; each call adds one
 * count, so extra signals only cause extra passes that recheck the queue. Stop cancels the waits
 * and blocks until the loop exits, which can happen only after a print already running returns.
 */
using Newtonsoft.Json;
using PrintingService.Documents;
using PrintingService.Drivers;

namespace PrintingService;

/// <summary>
/// Runs one printer's queue: prints the oldest queued command, and after a failure keeps it queued and tries again after a pause.
/// </summary>
internal class PrinterWorker
{
    private static readonly TimeSpan RetryPause = TimeSpan.FromSeconds(5);

    private readonly int printerId;
    private readonly IPrintingServiceStorage storage;
    private readonly Func<IEnumerable<UsbPortInfo>> usbPorts;
    private readonly ILogger logger;
    private readonly CancellationTokenSource stop = new();
    private readonly SemaphoreSlim signal = new(0);
    private readonly Task task;

    public PrinterWorker(int printerId, IPrintingServiceStorage storage, Func<IEnumerable<UsbPortInfo>> usbPorts, ILogger logger)
    {
        this.printerId = printerId;
        this.storage = storage;
        this.usbPorts = usbPorts;
        this.logger = logger;
        // Started last, after every field the loop reads has been set.
        task = Task.Run(Run);
    }

    public PrinterStatus Status { get; private set; } = PrinterStatus.Online;

    public string StatusDetails { get; private set; } = "";

    public void Signal() => signal.Release();

    public void Stop()
    {
        stop.Cancel();
        task.Wait();
    }

    private async Task Run()
    {
        try
        {
            // Cancelling stop ends the semaphore wait or the retry delay with an
            // OperationCanceledException, which is caught below as a normal exit.
            while (!stop.IsCancellationRequested)
            {
                var command = storage.LoadCommandQueue(printerId).FirstOrDefault();
                if (command == null)
                    await signal.WaitAsync(stop.Token);
                else if (!Execute(command))
                    await Task.Delay(RetryPause, stop.Token);
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    private bool Execute(PrinterCommand command)
    {
        var printer = storage.GetPrinter(printerId);
        // The document status is keyed by the command id; a status not yet stored starts as a new
        // one.
        var status = storage.GetTextDocumentStatus(command.Id!.Value);
        command.Status = PrinterCommandStatus.Executing;
        command.Started = DateTime.Now;
        storage.UpdatePrinterCommand(command);
        status.State = TextDocumentState.PrintingStarted;
        // The counters restart at zero on every attempt, so a retried command does not add to the
        // counts of the failed attempt.
        status.LinesPrinted = status.OperationsExecuted = 0;
        storage.UpdateTextDocumentStatus(status);
        var offline = false;
        try
        {
            // TypeNameHandling.Auto in the shared settings restores each operation's concrete
            // type, which the driver's switch depends on.
            var document = JsonConvert.DeserializeObject<TextDocument>(command.Object!, PrintingServiceStorage.JsonSettings)!;
            var bytes = PrinterDriver.Create(printer.Settings).Print(document, status);
            // With output disabled, the document is still rendered and counted, and the command is
            // finished and removed from the queue as if printed.
            if (!printer.DisableOutput)
            {
                // offline is true only while the port opens, so a failure there reports Offline,
                // and a failure in rendering or writing reports OnlineError.
                offline = true;
                using var port = PrinterPort.Open(PrintingServiceApi.GetPortSettings(printer.Settings)!, usbPorts());
                offline = false;
                port.Write(bytes);
            }

            command.Status = PrinterCommandStatus.Executed;
            command.Finished = DateTime.Now;
            command.Error = 0;
            command.ErrorDescription = command.ErrorDetails = null;
            storage.UpdatePrinterCommand(command);
            storage.DeletePrinterCommandQueue(printerId, command.Id.Value);
            status.State = TextDocumentState.PrintingFinished;
            storage.UpdateTextDocumentStatus(status);
            (StatusDetails, Status) = ("", PrinterStatus.Online);
            return true;
        }
        catch (Exception e)
        {
            logger.LogError(e, "Printing command {CommandId} on printer {PrinterName} failed", command.Id, printer.Name);
            // The command goes back to Queued with its error stored. Its queue entry is kept, so
            // the next pass picks the same command again.
            command.Status = PrinterCommandStatus.Queued;
            command.Error = e.HResult;
            command.ErrorDescription = e.Message;
            command.ErrorDetails = e.ToString();
            storage.UpdatePrinterCommand(command);
            (StatusDetails, Status) = (e.Message, offline ? PrinterStatus.Offline : PrinterStatus.OnlineError);
            return false;
        }
    }
}
