/*
 * Registers the client's services: the serializer and the printer type registry are shared
 * singletons, the rest are scoped.
 */
using Microsoft.Extensions.DependencyInjection;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using PrintingService.Drivers.EscPosPrinter.Abstractions;

namespace PrintingService.Client.Services
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// The screens' services; the HttpClient they call the Web API with is registered by the host.
        /// </summary>
        public static IServiceCollection AddPrintingServiceClient(this IServiceCollection services)
        {
            services.AddSingleton<IObjectSerializerService, ObjectSerializerService>();
            // The registry is built and filled here once; ESC/POS text printers are registered
            // with no settings view, so only the graphics printer type has one.
            services.AddSingleton(new PrinterTypeRegistryService()
                .RegisterPrinterType<EscPosGraphicsPrinterSettings>(typeof(Pages.PrinterSettings.EscPosGraphicsPrinterSettings))
                .RegisterPrinterType<EscPosPrinterSettings>(null!));
            // Scoped services get one instance per scope, which in interactive server mode is one
            // per circuit.
            services.AddScoped<IHttpService, HttpService>();
            services.AddScoped<IPrintingManagementService, PrintingManagementService>();
            services.AddScoped<IAlertService, AlertService>();
            return services;
        }
    }
}
