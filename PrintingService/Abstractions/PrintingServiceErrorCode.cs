/*
 * Defines the error codes the printing service can report. Each code's attributes can pair it with
 * a ServerError or ClientError category and a readable message, and every member that has a
 * category attribute here is tagged ServerError.
 */
using System.ComponentModel;

namespace PrintingService.Abstractions
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order (PrinterStopped = 0,
    /// InvalidTextDocument = 7), so inserting or reordering members shifts every later number.
    /// </summary>
    public enum PrintingServiceErrorCode
    {
        [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
        [Description("Specified printer is stopped")]
        PrinterStopped,

        /// <summary>
        /// The message contains a {0} composite-format slot for one substituted value.
        /// </summary>
        [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
        [Description("Printer does not exist: {0}")]
        PrinterDoesntExist,

        [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
        [Description("Default printer is not defined")]
        DefaultPrinterNotDefined,

        [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
        [Description("Unexpected exception occured")]
        UnexpectedException,

        [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
        [Description("Printer with specified name already exists: {0}")]
        DuplicatePrinterName,
        
        [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
        [Description("InvalidPrinterParameters")]
        InvalidPrinterParameters,
        PersistenceError,

        [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
        [Description("Invalid text document.")]
        InvalidTextDocument
    }
}
