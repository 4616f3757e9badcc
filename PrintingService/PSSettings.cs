/*
 * Holds service settings; the port defaults to 7560 and logging to Error.
 */
namespace PrintingService
{
    public class PSSettings
    {
        public int Port { get; set; } = 7560;
        public LogLevel LogLevel { get; set; } = LogLevel.Error;
        /// <summary>
        /// LogPath has no default, so it stays null unless set.
        /// </summary>
        public string LogPath { get; set; }
    }
}
