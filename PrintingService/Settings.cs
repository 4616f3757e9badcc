/*
 * Defaults: Debug logging, port 7560 and a null log path.
 */
namespace PrintingService;

public class Settings
{
    public string? LogPath { get; set; }

    public LogLevel LogLevel { get; set; } = LogLevel.Debug;

    public int Port { get; set; } = 7560;
}
