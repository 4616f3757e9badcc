/*
 * Lists command kinds; numbering starts at 1, so an unset value matches no member.
 */
namespace PrintingService.Abstractions
{
    public enum PrinterCommandType
    {
        PrintTextDocument = 1,
        CashDrawerKickOut = 2
    }
}
