/*
 * Hosts the program in memory for integration tests, with its storage file and USB device folder
 * placed in a temporary folder. Start builds the factory and its client. Restart disposes the
 * factory and starts again on the same paths, so references to Service, Storage or Client taken
 * before a restart belong to the disposed factory. Send and Get go through the client and use the
 * program's own serializer.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Newtonsoft.Json;
using PrintingService.Client.Services;

namespace PrintingService.Tests;

/// <summary>
/// The real program on a storage file and a USB device folder of its own; Restart keeps both.
/// </summary>
public sealed class TestServer : IDisposable
{
    public readonly string Folder = Directory.CreateTempSubdirectory("printingservice").FullName;
    public WebApplicationFactory<Program> Factory { get; private set; } = null!;
    public HttpClient Client { get; private set; } = null!;

    public TestServer()
    {
        Directory.CreateDirectory(UsbFolder);
        Start();
    }

    public string UsbFolder => Path.Combine(Folder, "usb");

    public string FilePath(string name) => Path.Combine(Folder, name);

    private void Start()
    {
        // Both settings override the program's configuration, so each test server works only on
        // files in its own folder.
        Factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder
            .UseSetting("PrintingService:StoragePath", FilePath("printingservice.db"))
            .UseSetting("PrintingService:UsbDeviceFolder", UsbFolder));
        Client = Factory.CreateClient();
    }

    public void Restart()
    {
        Factory.Dispose();
        Start();
    }

    public IPrintingService Service => Factory.Services.GetRequiredService<IPrintingService>();

    public IPrintingServiceStorage Storage => Factory.Services.GetRequiredService<IPrintingServiceStorage>();

    /// <summary>
    /// The screens' services as the program registers them, calling this server.
    /// </summary>
    public void AddClientServices(IServiceCollection services)
    {
        services.AddMudServices();
        services.AddSingleton(Client);
        services.AddPrintingServiceClient();
    }

    /// <summary>
    /// Returns the response without checking its status, so callers can assert on failures.
    /// </summary>
    public async Task<HttpResponseMessage> Send(HttpMethod method, string uri, object? body = null)
    {
        var request = new HttpRequestMessage(method, uri);
        if (body != null)
            request.Content = new StringContent(new ObjectSerializerService().Serialize(body), System.Text.Encoding.UTF8, "application/json");
        return await Client.SendAsync(request);
    }

    public async Task<T> Get<T>(string uri)
    {
        var response = await Client.GetAsync(uri);
        // On failure, the response body becomes the assertion message.
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        return new ObjectSerializerService().Deserialize<T>(await response.Content.ReadAsStringAsync());
    }

    public void Dispose()
    {
        Factory.Dispose();
        // The factory is disposed before the folder is deleted, so the server has stopped using
        // the files in it.
        Directory.Delete(Folder, true);
    }
}
