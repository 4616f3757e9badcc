/*
 * Service-wide settings; defaults are port 7560 and Debug logging, with LogPath unset.
 */
namespace PrintingService.Abstractions
{
    public class Settings
    {
        public int Port { get; set; } = 7560;
        public LogLevel LogLevel { get; set; } = LogLevel.Debug;
        public string LogPath { get; set; }
    }
}
