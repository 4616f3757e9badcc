using System.Collections.Generic;
using PrintingService.Documents;
using PrintingService.Drivers;

namespace PrintingService;

/// <summary>
/// Printers are addressed by name throughout, never by numeric id. UpdatePrinter therefore takes
/// the old name separately, so the printer passed in may carry a new name. AddPrinter and
/// UpdatePrinter are generic over Printer subtypes. CancelPrinterCommands takes command ids from
/// the printer's queue, while CancelAllPrinterCommands clears that whole queue.
/// </summary>
public interface IPrintingService
{
    #region Service methods

    /// <summary>
    /// Starts the printing service
    /// </summary>
    void StartService();

    /// <summary>
    /// Stops the printing service
    /// </summary>
    void StopService();


    /// <summary>
    /// Returns a value indicating whether printing service is started or not.
    /// </summary>
    bool IsServiceStarted();

    #endregion

    #region Printers methods

    /// <summary>
    /// Starts a printer
    /// </summary>
    void StartPrinter(string printerName);

    /// <summary>
    /// Stops the printer
    /// </summary>
    void StopPrinter(string printerName);

    /// <summary>
    /// Adds a new printer.
    /// </summary>
    void AddPrinter<T>(T printer) where T : Printer;

    /// <summary>
    /// Automatically adds supported printers found among connected devices.
    /// </summary>
    int AutoAddPrinters();

    /// <summary>
    /// Updates printer
    /// </summary>
    void UpdatePrinter<T>(string printerOldName, T printer) where T : Printer;

    /// <summary>
    /// Delete printer by printer name
    /// </summary>
    void DeletePrinter(string printerName);

    /// <summary>
    /// Queues a text document for printing.
    /// </summary>
    void QueueTextDocument(string printerName, TextDocument printDocument);

    /// <summary>
    /// Returns a list of all printers
    /// </summary>
    IEnumerable<Printer> GetPrinters();

    /// <summary>
    /// Returns a list of all serial ports of the machine
    /// </summary>
    IEnumerable<string> GetComPorts();

    /// <summary>
    /// Returns a list of USB printing ports connected to the machine
    /// </summary>
    IEnumerable<UsbPortInfo> GetUsbPorts();

    /// <summary>
    /// Returns default printer
    /// </summary>
    Printer GetDefaultPrinter();

    /// <summary>
    /// Returns printer by printer name
    /// </summary>
    Printer GetPrinterByName(string printerName);

    /// <summary>
    /// Prints a test document of given type
    /// </summary>
    public void PrintTestDocument(string printerName, Abstractions.TestDocumentKind documentKind);

    /// <summary>
    /// Returns printer status
    /// </summary>
    PrinterStatusInfo GetPrinterStatus(string printerName);

    /// <summary>
    /// Returns a value indicating whether printer can receive commands
    /// </summary>
    bool CanPrinterReceiveCommands(string printerName);

    /// <summary>
    /// Returns printer command queue
    /// </summary>
    IEnumerable<PrinterCommandQueueItem> GetPrinterCommandQueue(string printerName);

    /// <summary>
    /// Removes given commands from the printer command queue
    /// </summary>
    void CancelPrinterCommands(string printerName, IEnumerable<int> commandId);

    /// <summary>
    /// Removes all commands from the printer command queue
    /// </summary>
    void CancelAllPrinterCommands(string printerName);

    /// <summary>
    /// Sets a printer as default printer
    /// </summary>
    void SetAsDefault(string printerName);

    #endregion

    #region Settings methods

    /// <summary>
    /// Updates service settings
    /// </summary>
    void UpdateSettings(Settings settings);

    /// <summary>
    /// Returns service settings
    /// </summary>
    Settings GetSettings();

    /// <summary>
    /// Returns the list of available printers types
    /// </summary>
    IEnumerable<string> GetPrinterTypes();

    #endregion
}
