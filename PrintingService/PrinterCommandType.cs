/*
 * Two command kinds with explicit values 1 and 2.
 */
namespace PrintingService;

public enum PrinterCommandType
{
    PrintTextDocument = 1,
    CashDrawerKickOut = 2
}
