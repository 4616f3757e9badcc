/*
 * Parallel port setting holding only a nullable port name.
 */
namespace PrintingService.Drivers;

public class LptPortSettings
{
    public string? Name { get; set; }
}
