/*
 * Internal pair of a line format string and a condition string.
 */
namespace PrintingService.Abstractions
{
    internal class LineFormat
    {
        public string LineFormatString { get; set; }
        public string Condition { get; set; }
    }
}
