/*
 * Keeps two maps keyed by printer type name, filled at startup by chained RegisterPrinterType
 * calls and read by the screens to create settings objects and pick their editor.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;

namespace PrintingService.Client.Services
{
    /// <summary>
    /// Printer types by name, with their settings type and settings view; an unknown or null name has neither.
    /// </summary>
    public class PrinterTypeRegistryService : IPrinterTypeRegistryService
    {
        private readonly Dictionary<string, Type> settingsTypes = new();
        private readonly Dictionary<string, Type> viewTypes = new();

        public IPrinterTypeRegistryService RegisterPrinterType<TPrinterSettings>(Type viewType) where TPrinterSettings : PrinterSettings
        {
            // A throwaway instance is created only to read its PrinterType, so every registered
            // settings type needs a public parameterless constructor.
            var printerType = ((PrinterSettings)Activator.CreateInstance(typeof(TPrinterSettings))!).PrinterType;
            // Registering the same type name again replaces the earlier entry.
            settingsTypes[printerType] = typeof(TPrinterSettings);
            // A null view registers the type without an editor view.
            if (viewType != null)
                viewTypes[printerType] = viewType;
            return this;
        }

        public IReadOnlyDictionary<string, Type> GetPrinterSettingsTypes() => settingsTypes;

        public Type? GetPrinterSettingsViewType(string printerTypeName) =>
            printerTypeName != null && viewTypes.TryGetValue(printerTypeName, out var viewType) ? viewType : null;

        public RenderFragment? GetPrinterSettingsView(Type viewType) => builder =>
        {
            builder.OpenComponent(0, viewType);
            builder.CloseComponent();
        };

        /// <summary>
        /// Builds a new, default settings object on each call.
        /// </summary>
        public PrinterSettings GetPrinterSettingsInstance(string printerTypeName) =>
            printerTypeName != null && settingsTypes.TryGetValue(printerTypeName, out var settingsType) ? (PrinterSettings)Activator.CreateInstance(settingsType)! : null!;
    }
}
