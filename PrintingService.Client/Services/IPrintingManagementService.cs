/*
 * Declares client operations for managing printers and the printing service: listing, adding,
 * updating and deleting printers, working with their command queues and status, querying COM and
 * USB ports, and starting or stopping the service or single printers.
 */
using PrintingService.Drivers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrintingService.Client.Services
{
    public interface IPrintingManagementService
    {
        Task AddPrinter<T>(T printer) where T : Printer;
        Task AutoAddPrinters();
        Task CancelAllPrinterCommands(string printerName);
        /// <summary>
        /// Cancels only the commands whose ids are given, while CancelAllPrinterCommands takes just
        /// the printer name.
        /// </summary>
        Task CancelPrinterCommands(string printerName, IEnumerable<int> ids);
        Task DeletePrinter(string printerName);
        Task<IEnumerable<string>> GetComPorts();
        Task<Printer> GetPrinterByName(string printerName);
        Task<PrinterDocumentsQueueResponse> GetPrinterCommandQueue(string printerName);
        Task<IEnumerable<Printer>> GetPrinters();
        Task<T> GetPrinterSettings<T>(string printerName) where T : PrinterSettings;
        Task<PrinterStatusInfo> GetPrinterStatus(string printerName);
        Task<IEnumerable<string>> GetPrinterTypes();
        Task<Settings> GetSettings();
        Task<IEnumerable<UsbPortInfo>> GetUsbPorts();
        /// <summary>
        /// Synchronous, like StartPrinter and StopPrinter, unlike the other members.
        /// </summary>
        bool IsServiceStarted();
        Task PrintTestDocument(PrintTestDocument printTestDocument);
        Task SetAsDefault(string printerName);
        void StartPrinter(string printerName);
        Task StartService();
        void StopPrinter(string printerName);
        Task StopService();
        /// <summary>
        /// The old name selects the printer to update, since the new object may hold a different
        /// name.
        /// </summary>
        Task UpdatePrinter<T>(string printerOldName, T printer) where T : Printer;
        Task UpdateSettings(Settings settings);
    }
}
