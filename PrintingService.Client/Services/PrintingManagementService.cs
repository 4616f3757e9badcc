/*
 * Turns each management action into one Web API call through IHttpService, building printer URLs
 * from the escaped printer name; failures reach callers as the exceptions HttpService throws,
 * except where the task is discarded.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PrintingService.Drivers;

namespace PrintingService.Client.Services
{
    /// <summary>
    /// One Web API call per member.
    /// </summary>
    public class PrintingManagementService : IPrintingManagementService
    {
        private readonly IHttpService httpService;

        public PrintingManagementService(IHttpService httpService) => this.httpService = httpService;

        /// <summary>
        /// Escapes the name as one path segment; for example "Front desk" gives
        /// "api/printers/Front%20desk".
        /// </summary>
        private static string Printer(string printerName) => "api/printers/" + Uri.EscapeDataString(printerName);

        public Task AddPrinter<T>(T printer) where T : Printer => httpService.Post("api/printers", printer);
        /// <summary>
        /// The count the endpoint returns is read as an int, but the caller only gets a plain Task.
        /// </summary>
        public Task AutoAddPrinters() => httpService.Post<int>("api/printers/auto", null!);
        public Task CancelAllPrinterCommands(string printerName) => httpService.Delete(Printer(printerName) + "/queue");
        /// <summary>
        /// Selected commands are cancelled with a POST whose body names the printer and the command
        /// ids, unlike the per-printer URL of the cancel-all call.
        /// </summary>
        public Task CancelPrinterCommands(string printerName, IEnumerable<int> ids) =>
            httpService.Post("api/printers/queue/cancel", new CancelPrinterCommands { PrinterName = printerName, CommandIds = ids });
        public Task DeletePrinter(string printerName) => httpService.Delete(Printer(printerName));
        public Task<IEnumerable<string>> GetComPorts() => httpService.Get<IEnumerable<string>>("api/ports/com");
        public Task<Printer> GetPrinterByName(string printerName) => httpService.Get<Printer>(Printer(printerName));
        public Task<PrinterDocumentsQueueResponse> GetPrinterCommandQueue(string printerName) => httpService.Get<PrinterDocumentsQueueResponse>(Printer(printerName) + "/queue");
        public Task<IEnumerable<Printer>> GetPrinters() => httpService.Get<IEnumerable<Printer>>("api/printers");
        /// <summary>
        /// Fetches the whole printer and casts its Settings; a Settings object that is not a T
        /// throws InvalidCastException.
        /// </summary>
        public async Task<T> GetPrinterSettings<T>(string printerName) where T : PrinterSettings => (T)(await GetPrinterByName(printerName)).Settings!;
        public Task<PrinterStatusInfo> GetPrinterStatus(string printerName) => httpService.Get<PrinterStatusInfo>(Printer(printerName) + "/status");
        public Task<IEnumerable<string>> GetPrinterTypes() => httpService.Get<IEnumerable<string>>("api/printertypes");
        public Task<Settings> GetSettings() => httpService.Get<Settings>("api/settings");
        public Task<IEnumerable<UsbPortInfo>> GetUsbPorts() => httpService.Get<IEnumerable<UsbPortInfo>>("api/ports/usb");
        /// <summary>
        /// Runs the call on the thread pool and blocks until it finishes, giving callers a
        /// synchronous bool.
        /// </summary>
        public bool IsServiceStarted() => Task.Run(() => httpService.Get<bool>("api/service")).GetAwaiter().GetResult();
        public Task PrintTestDocument(PrintTestDocument printTestDocument) => httpService.Post("api/print/test", printTestDocument);
        public Task SetAsDefault(string printerName) => httpService.Post(Printer(printerName) + "/default", null!);
        /// <summary>
        /// The returned task is discarded, so the method returns at once and callers never see
        /// whether the request failed.
        /// </summary>
        public void StartPrinter(string printerName) => _ = httpService.Post(Printer(printerName) + "/start", null!);
        public Task StartService() => httpService.Post("api/service/start", null!);
        public void StopPrinter(string printerName) => _ = httpService.Post(Printer(printerName) + "/stop", null!);
        public Task StopService() => httpService.Post("api/service/stop", null!);
        /// <summary>
        /// The URL uses the old name, so the body can carry a renamed printer.
        /// </summary>
        public Task UpdatePrinter<T>(string printerOldName, T printer) where T : Printer => httpService.Put(Printer(printerOldName), printer);
        public Task UpdateSettings(Settings settings) => httpService.Put("api/settings", settings);
    }
}
