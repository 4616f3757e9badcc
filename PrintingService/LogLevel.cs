/*
 * Three levels in declared order, Error 0 to Debug 2; Settings defaults to Debug.
 */
namespace PrintingService;

public enum LogLevel
{
    Error,
    Info,
    Debug
}
