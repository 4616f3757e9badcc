/*
 * Network endpoint: a nullable host and an int port, 0 until set.
 */
namespace PrintingService.Drivers;

public class NetworkPortSettings
{
    public string? Host { get; set; }

    public int Port { get; set; }
}
