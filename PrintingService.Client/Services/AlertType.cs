/*
 * Names four alert kinds: success, error, info and warning.
 */
namespace PrintingService.Client.Services
{
    public enum AlertType
    {
        Success,
        Error,
        Info,
        Warning
    }
}
