/*
 * Error codes whose attributes PrintingServiceException reads by reflection. The Description text,
 * with {0} slots for arguments, becomes the message, and the category attribute sets the error
 * category.
 */
using System.ComponentModel;

namespace PrintingService;

public enum PrintingServiceErrorCode
{
    /// <summary>
    /// Members are numbered implicitly from 0 in declaration order, so inserting one shifts every
    /// later value.
    /// </summary>
    [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
    [Description("Specified printer is stopped")] PrinterStopped,

    [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
    [Description("Printer does not exist: {0}")] PrinterDoesntExist,

    [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
    [Description("Default printer is not defined")] DefaultPrinterNotDefined,

    [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
    [Description("Unexpected exception occured")] UnexpectedException,
    
    [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
    [Description("Printer with specified name already exists: {0}")] DuplicatePrinterName,

    [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
    [Description("InvalidPrinterParameters")] InvalidPrinterParameters,

    /// <summary>
    /// Without attributes, its message falls back to the name "PersistenceError" and its category
    /// to ServerError.
    /// </summary>
    PersistenceError,
    
    [PrintingServiceErrorCodeCategory(PrintingServiceErrorCodeCategory.ServerError)]
    [Description("Invalid text document.")] InvalidTextDocument
}

public enum PrintingServiceErrorCodeCategory
{
    ClientError,
    ServerError
}
