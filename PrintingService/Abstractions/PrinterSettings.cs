/*
 * Abstract base for per-printer options; each subclass reports its own printer type name.
 */
namespace PrintingService.Abstractions
{
    public abstract class PrinterSettings
    {
        public abstract string PrinterType { get; }
    }
}
