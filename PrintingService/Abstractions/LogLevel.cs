/*
 * Orders logging verbosity from Error at 0 up to Debug at 2.
 */
namespace PrintingService.Abstractions
{
    public enum LogLevel
    {
        Error = 0,
        Info = 1,
        Debug = 2,
    }
}
