/*
 * Maps printer type names to settings types and their Blazor views, so a UI can render and create
 * settings for a chosen printer type.
 */
using Microsoft.AspNetCore.Components;
using PrintingService.Abstractions;
using System;
using System.Collections.Generic;

namespace PrintingService.Client.Services
{
    public interface IPrinterTypeRegistryService
    {
        /// <summary>
        /// Returns the registry itself, so registrations can be chained.
        /// </summary>
        public IPrinterTypeRegistryService RegisterPrinterType<TPrinterSettings>(Type viewType)
            where TPrinterSettings : PrinterSettings;

        public IReadOnlyDictionary<string, Type> GetPrinterSettingsTypes();
        /// <summary>
        /// A null result is allowed, so a name may have no view.
        /// </summary>
        public Type? GetPrinterSettingsViewType(string printerTypeName);
        public RenderFragment? GetPrinterSettingsView(Type viewType);
        public PrinterSettings GetPrinterSettingsInstance(string printerTypeName);
    }
}
