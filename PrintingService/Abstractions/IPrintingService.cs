/*
 * Declares the public operations of the printing service: starting and stopping the whole service
 * and individual printers, managing printer records and the default printer, queueing, listing and
 * cancelling commands, and querying status, ports, printer types and settings. Printers are
 * addressed by name throughout, never by id. PrintTextDocumentToString returns a document as a
 * sequence of strings for a given line width and optional indent.
 */
using System.Collections.Generic;

namespace PrintingService.Abstractions
{
    public interface IPrintingService
    {
        void StartService();

        void StopService();

        bool IsServiceStarted();

        void StartPrinter(string printerName);

        void StopPrinter(string printerName);

        /// <summary>
        /// AddPrinter and UpdatePrinter are generic over Printer subclasses, so callers pass a
        /// concrete printer type.
        /// </summary>
        void AddPrinter<T>(T printer) where T : Printer;

        int AutoAddPrinters();

        void UpdatePrinter<T>(string printerOldName, T printer) where T : Printer;

        void DeletePrinter(string printerName);

        IEnumerable<Printer> GetPrinters();

        Printer GetDefaultPrinter(); 

        Printer GetPrinterByName(string printerName);

        void SetAsDefault(string printerName);

        void PrintTestDocument(string printerName, TestDocumentKind documentKind);

        PrinterStatusInfo GetPrinterStatus(string printerName);

        bool CanPrinterReceiveCommands(string printerName);

        IEnumerable<PrinterCommandQueueItem> GetPrinterCommandQueue(string printerName);

        void CancelPrinterCommands(string printerName, IEnumerable<int> commandId);

        void CancelAllPrinterCommands(string printerName);

        void QueueTextDocument(string printerName, TextDocument printDocument);

        IEnumerable<string> PrintTextDocumentToString(TextDocument printDocument, int lineWidth, int indent = 0);

        IEnumerable<string> GetComPorts();

        IEnumerable<UsbPortInfo> GetUsbPorts();

        IEnumerable<string> GetPrinterTypes();

        void UpdateSettings(Settings settings);

        Settings GetSettings();
    }
}
