/*
 * File port setting: a nullable path and an AlwaysRecreateFile flag, false by default.
 */
namespace PrintingService.Drivers;

public class FilePortSettings
{
    public string? FilePath { get; set; }

    public bool AlwaysRecreateFile { get; set; }
}
