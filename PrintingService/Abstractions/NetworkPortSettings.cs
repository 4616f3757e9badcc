/*
 * Holds the host and port number for a TCP/IP printer connection.
 */
namespace PrintingService.Abstractions
{
    public class NetworkPortSettings
    {
        public string Host { get; set; }
        public int Port { get; set; }
    }
}
