/*
 * Internal pair of nullable strings: a line format and a condition.
 */
namespace PrintingService.Documents;

internal class LineFormat
{
    public string? LineFormatString { get; set; }

    public string? Condition { get; set; }
}
