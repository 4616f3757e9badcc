/*
 * Declares the persistence contract for printers, their commands and text document progress.
 * Commands, the queue and settings go through Task-returning methods, while printer records and
 * document contents use synchronous Load methods that fill an object the caller supplies
 * (LoadPrinterInfo, LoadPrinterCommand, LoadTextDocument) instead of returning a new one. Command
 * deletions are always scoped by a printer id together with a PrinterCommandStatus.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrintingService.Abstractions
{
    public interface IPersistenceManager
    {
        Task AddPrinterCommandAsync(PrinterCommand printerCommand);
        Task DeleteAllPrinterCommandsAsync(int printerId, PrinterCommandStatus status);
        Task DeletePrinterCommandAsync(int printerId, int printerCommandId, PrinterCommandStatus status);
        Task DeletePrinterCommandsAsync(int printerId, List<int> commandIds, PrinterCommandStatus status);
        Task<IEnumerable<int>> GetPrinterIds();
        Task<IEnumerable<PrinterCommand>> GetCommandQueueAsync(int printerId);
        void LoadPrinterCommand(int printerCommandId, PrinterCommand command);
        Task<IEnumerable<PrinterCommand>> GetPrinterCommandsAsync(int printerId, System.DateTime fromDate, System.DateTime toDate);
        Task<PrinterSettings> GetPrinterSettingsAsync(int printerId);
        void LoadPrinterInfo(int printerId, Printer printerInfo);
        void LoadPrinterParameters(Printer printerInfo);
        void LoadTextDocument(int printerCommandId, TextDocument textDocument);

        Task UpdatePrinterCommandAsync(PrinterCommand command);

        /// <summary>
        /// A command's start and finish times are written by two separate calls keyed by command
        /// id, not through UpdatePrinterCommandAsync.
        /// </summary>
        Task UpdatePrinterCommandFinishAsync(int printerCommandId, System.DateTime finished);

        Task UpdatePrinterCommandStartAsync(int printerCommandId, System.DateTime started);

        void UpdateTextDocumentHeader(TextDocument textDocument);

        void DeletePrinter(string printerName);

        int GetPrinterIdByName(string printerName);

        void AddPrinter(Printer printerInfo);

        /// <summary>
        /// oldName is passed alongside printerInfo, so the stored record can be addressed even when
        /// printerInfo.Name holds a new name.
        /// </summary>
        void UpdatePrinter(Printer printerInfo, string oldName);

        Task<TextDocumentStatus> GetTextDocumentStateAsync(int printerCommandId);

        void LoadPrintersInfoList(List<Printer> printersInfo);

        void SetAsDefault(string printerName);

        Task UpdateTextDocumentStateAsync(TextDocumentStatus textDocumentState);
    }
}
