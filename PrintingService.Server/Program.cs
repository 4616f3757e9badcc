/*
 * Hosts the printing service. Storage is opened first, because its settings choose the listening
 * port and the log file; then the Web API, the Blazor server components and the service singleton
 * are set up. The service starts before the host runs, and shutdown stops it before the storage
 * closes.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor.Services;
using Newtonsoft.Json;
using PrintingService;
using PrintingService.Client;
using PrintingService.Client.Services;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();

var storage = new PrintingServiceStorage(builder.Configuration);
storage.Init();
var settings = storage.GetSettings();
// A urls value from configuration or the command line takes precedence over the stored port.
if (builder.Configuration["urls"] == null)
    builder.WebHost.UseUrls($"http://localhost:{settings.Port}");
if (!string.IsNullOrEmpty(settings.LogPath))
    builder.Logging.AddFile(settings.LogPath, settings.LogLevel switch
    {
        PrintingService.LogLevel.Error => Microsoft.Extensions.Logging.LogLevel.Error,
        PrintingService.LogLevel.Info => Microsoft.Extensions.Logging.LogLevel.Information,
        _ => Microsoft.Extensions.Logging.LogLevel.Debug
    });

builder.Services.AddSingleton<IPrintingServiceStorage>(storage);
builder.Services.AddSingleton<IPrintingService, PrintingServiceApi>();
builder.Services.AddControllers(options => options.Filters.Add<PrintingServiceExceptionFilter>())
    .AddNewtonsoftJson(options => options.SerializerSettings.TypeNameHandling = TypeNameHandling.Auto);
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMudServices();
// Client components call this app's own API through a base address taken from the page's URL.
builder.Services.AddScoped(services => new HttpClient { BaseAddress = new Uri(services.GetRequiredService<NavigationManager>().BaseUri) });
builder.Services.AddPrintingServiceClient();

var app = builder.Build();
app.UseStaticFiles();
app.UseAntiforgery();
app.MapControllers();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

var service = app.Services.GetRequiredService<IPrintingService>();
service.StartService();
app.Lifetime.ApplicationStopping.Register(service.StopService);
// The container does not dispose an instance it was handed, so storage is closed here, after the
// service stopped on ApplicationStopping.
app.Lifetime.ApplicationStopped.Register(storage.Dispose);
app.Run();

public partial class Program
{
}
