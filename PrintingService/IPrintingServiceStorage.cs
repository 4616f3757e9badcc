/*
 * Synchronous, disposable storage contract covering settings, printers, command queue links,
 * commands, documents and text document status. Unlike IPersistenceManager, it exposes explicit
 * transaction calls and returns data directly from most getters, while LoadPrinterCommand still
 * fills an instance passed in.
 */
using PrintingService.Documents;
using System;
using System.Collections.Generic;

namespace PrintingService;

public interface IPrintingServiceStorage: IDisposable
{
    void Init();

    /// <summary>
    /// Begin, commit and rollback each report a bool instead of returning nothing.
    /// </summary>
    bool BeginTrans();

    bool Commit();

    bool Rollback();

    Settings GetSettings();

    void UpdateSettings(Settings settings);

    Printer GetPrinter(int printerId);

    Printer GetPrinterByName(string printerName);

    IEnumerable<Printer> GetPrinters();

    IEnumerable<int> GetPrinterIds();

    /// <summary>
    /// Returns an int, while IPersistenceManager.AddPrinter returns nothing.
    /// </summary>
    int AddPrinter(Printer printer);

    void UpdatePrinter(Printer printer);

    void DeletePrinter(string printerName);

    int GetPrinterIdByName(string printerName);

    void SetAsDefault(string printerName);

    /// <summary>
    /// Queue links pair a printer id with a command id, and removing a link needs both ids as well.
    /// </summary>
    void AddPrinterCommandQueue(int printerId, int printerCommandId);

    IEnumerable<PrinterCommandQueueItem> GetPrinterCommandQueue(int printerId);

    IEnumerable<PrinterCommand> LoadCommandQueue(int printerId);

    PrinterCommand GetPrinterCommand(int printerCommandId);

    void AddPrinterCommand(PrinterCommand printerCommand);

    void UpdatePrinterCommand(PrinterCommand printerCommand);

    void DeletePrinterCommandQueue(int printerId, int commandId);

    /// <summary>
    /// Status and date bounds default to null, so callers can pass only a printer id.
    /// </summary>
    IEnumerable<PrinterCommand> GetPrinterCommands(int printerId, PrinterCommandStatus? status = null, DateTime? fromDate = null, DateTime? toDate = null);

    void DeleteAllPrinterCommands(int printerId, PrinterCommandStatus status);

    void DeletePrinterCommand(int printerId, int printerCommandId, PrinterCommandStatus status);

    void DeletePrinterCommands(int printerId, IEnumerable<int> commandIds, PrinterCommandStatus status);

    void LoadPrinterCommand(int printerCommandId, PrinterCommand command);

    void PrinterCommandFinished(int printerCommandId, DateTime finished);

    void PrinterCommandStarted(int printerCommandId, DateTime started);

    void AddPrinterDocument(PrinterDocument printerDocument);

    void UpdatePrinterDocument(PrinterDocument printerDocument);

    IEnumerable<PrinterDocument> GetPrinterDocuments();

    /// <summary>
    /// Status is looked up by command id, as in the persistence manager's state methods.
    /// </summary>
    TextDocumentStatus GetTextDocumentStatus(int printerCommandId);

    void UpdateTextDocumentStatus(TextDocumentStatus textDocumentState);
}
