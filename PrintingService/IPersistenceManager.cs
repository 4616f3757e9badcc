/*
 * Persistence contract for printers, their settings, queued commands and text document progress,
 * mixing Task-returning calls with synchronous ones. Load methods fill an instance passed in
 * rather than returning one, so the caller creates the object first. Command deletions filter by a
 * PrinterCommandStatus as well as by printer.
 */
using PrintingService.Documents;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrintingService;

public interface IPersistenceManager
{
    Task AddPrinterCommandAsync(PrinterCommand printerCommand);

    Task DeleteAllPrinterCommandsAsync(int printerId, PrinterCommandStatus status);

    Task DeletePrinterCommandAsync(int printerId, int printerCommandId, PrinterCommandStatus status);

    Task DeletePrinterCommandsAsync(int printerId, List<int> commandIds, PrinterCommandStatus status);

    Task<IEnumerable<int>> GetPrinterIds();

    Task<IEnumerable<PrinterCommand>> GetCommandQueueAsync(int printerId);

    void LoadPrinterCommand(int printerCommandId, PrinterCommand command);

    Task<IEnumerable<PrinterCommand>> GetPrinterCommandsAsync(int printerId, DateTime fromDate, DateTime toDate);

    /// <summary>
    /// The result is nullable, so a printer id may yield no settings.
    /// </summary>
    Task<PrinterSettings?> GetPrinterSettingsAsync(int printerId);

    void LoadPrinterInfo(int printerId, Printer printerInfo);

    void LoadPrinterParameters(Printer printerInfo);

    void LoadTextDocument(int printerCommandId, TextDocument textDocument);

    Task UpdatePrinterCommandAsync(PrinterCommand command);

    /// <summary>
    /// Start and finish times are written by command id alone, without the printer id.
    /// </summary>
    Task UpdatePrinterCommandFinishAsync(int printerCommandId, DateTime finished);

    Task UpdatePrinterCommandStartAsync(int printerCommandId, DateTime started);

    void UpdateTextDocumentHeader(TextDocument textDocument);

    void DeletePrinter(string printerName);

    int GetPrinterIdByName(string printerName);

    void AddPrinter(Printer printerInfo);

    /// <summary>
    /// Receives the old name separately from the updated printer object.
    /// </summary>
    void UpdatePrinter(Printer printerInfo, string oldName);

    Task<TextDocumentStatus> GetTextDocumentStateAsync(int printerCommandId);

    void LoadPrintersInfoList(List<Printer> printersInfo);

    void SetAsDefault(string printerName);

    Task UpdateTextDocumentStateAsync(TextDocumentStatus textDocumentState);
}
