/*
 * Each action forwards route values and JSON bodies to one IPrintingService method and returns its
 * result as JSON. Only the queue action adds logic, by trimming the list it returns. Exceptions
 * from any action are shaped by PrintingServiceExceptionFilter, which Program registers for all
 * controllers.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using PrintingService.Drivers;

namespace PrintingService;

/// <summary>
/// The Web API: a route per IPrintingService member that the screens or a point-of-sale program call.
/// </summary>
[Route("api")]
public class PrintingController : ControllerBase
{
    private readonly IPrintingService service;

    public PrintingController(IPrintingService service) => this.service = service;

    [HttpPost("service/start")]
    public void StartService() => service.StartService();

    [HttpPost("service/stop")]
    public void StopService() => service.StopService();

    [HttpGet("service")]
    public bool IsServiceStarted() => service.IsServiceStarted();

    [HttpGet("printers")]
    public IEnumerable<Printer> GetPrinters() => service.GetPrinters();

    /// <summary>
    /// The body is read with the Newtonsoft settings from Program, whose TypeNameHandling.Auto lets
    /// a JSON $type pick the concrete printer settings class.
    /// </summary>
    [HttpPost("printers")]
    public void AddPrinter([FromBody] Printer printer) => service.AddPrinter(printer);

    [HttpPost("printers/auto")]
    public int AutoAddPrinters() => service.AutoAddPrinters();

    [HttpGet("printers/{printerName}")]
    public Printer GetPrinterByName(string printerName) => service.GetPrinterByName(printerName);

    [HttpPut("printers/{printerOldName}")]
    public void UpdatePrinter(string printerOldName, [FromBody] Printer printer) => service.UpdatePrinter(printerOldName, printer);

    [HttpDelete("printers/{printerName}")]
    public void DeletePrinter(string printerName) => service.DeletePrinter(printerName);

    [HttpPost("printers/{printerName}/default")]
    public void SetAsDefault(string printerName) => service.SetAsDefault(printerName);

    [HttpPost("printers/{printerName}/start")]
    public void StartPrinter(string printerName) => service.StartPrinter(printerName);

    [HttpPost("printers/{printerName}/stop")]
    public void StopPrinter(string printerName) => service.StopPrinter(printerName);

    [HttpGet("printers/{printerName}/status")]
    public PrinterStatusInfo GetPrinterStatus(string printerName) => service.GetPrinterStatus(printerName);

    [HttpGet("printers/{printerName}/ready")]
    public bool CanPrinterReceiveCommands(string printerName) => service.CanPrinterReceiveCommands(printerName);

    [HttpGet("printers/{printerName}/queue")]
    public PrinterDocumentsQueueResponse GetPrinterCommandQueue(string printerName)
    {
        // The whole queue is read once, so the count covers every item while only the last 100 are
        // sent. With 250 queued, items 151 to 250 are returned and TotalCount is 250.
        var queue = service.GetPrinterCommandQueue(printerName).ToList();
        return new PrinterDocumentsQueueResponse { Items = queue.TakeLast(100).ToList(), TotalCount = queue.Count };
    }

    /// <summary>
    /// Cancelling chosen commands takes a JSON body with the printer name and ids, while cancelling
    /// all of them is a DELETE on the printer's queue route.
    /// </summary>
    [HttpPost("printers/queue/cancel")]
    public void CancelPrinterCommands([FromBody] CancelPrinterCommands request) => service.CancelPrinterCommands(request.PrinterName, request.CommandIds);

    [HttpDelete("printers/{printerName}/queue")]
    public void CancelAllPrinterCommands(string printerName) => service.CancelAllPrinterCommands(printerName);

    [HttpPost("print")]
    public void QueueTextDocument([FromBody] PrintDocument request) => service.QueueTextDocument(request.PrinterName, request.Document);

    [HttpPost("print/test")]
    public void PrintTestDocument([FromBody] PrintTestDocument request) => service.PrintTestDocument(request.PrinterName, request.DocumentKind);

    [HttpGet("settings")]
    public Settings GetSettings() => service.GetSettings();

    [HttpPut("settings")]
    public void UpdateSettings([FromBody] Settings settings) => service.UpdateSettings(settings);

    [HttpGet("printertypes")]
    public IEnumerable<string> GetPrinterTypes() => service.GetPrinterTypes();

    [HttpGet("ports/com")]
    public IEnumerable<string> GetComPorts() => service.GetComPorts();

    [HttpGet("ports/usb")]
    public IEnumerable<UsbPortInfo> GetUsbPorts() => service.GetUsbPorts();
}

/// <summary>
/// Answers a failed API call with ErrorResponse: 400 for a client error, 500 for a server error or any other exception.
/// </summary>
public class PrintingServiceExceptionFilter : IExceptionFilter
{
    public void OnException(ExceptionContext context)
    {
        // An exception of any other type is wrapped with the UnexpectedException code, so every
        // error reaches the client in the same ErrorResponse shape.
        var exception = context.Exception as PrintingServiceException
            ?? new PrintingServiceException(PrintingServiceErrorCode.UnexpectedException, context.Exception);
        // Details holds at most one entry, the inner exception's message, and is an empty array
        // rather than null when there is none.
        var details = exception.InnerException == null ? Array.Empty<string>() : new[] { exception.InnerException.Message };
        context.Result = new ObjectResult(new ErrorResponse { Code = exception.ErrorCode, Message = exception.Message, Details = details })
        {
            StatusCode = exception.ErrorCategory == PrintingServiceErrorCodeCategory.ClientError ? 400 : 500
        };
        // Marking the exception handled stops it from propagating further, so the ObjectResult is
        // what the client receives.
        context.ExceptionHandled = true;
    }
}
