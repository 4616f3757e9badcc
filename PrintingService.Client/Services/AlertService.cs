/*
 * Shows success and error messages as MudBlazor snackbars and, unless asked to keep them, removes
 * each one when the user next navigates.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using MudBlazor;

namespace PrintingService.Client.Services
{
    public class AlertService : IAlertService
    {
        private readonly ISnackbar snackbar;
        private readonly NavigationManager navigationManager;

        public AlertService(ISnackbar snackbar, NavigationManager navigationManager)
        {
            this.snackbar = snackbar;
            this.navigationManager = navigationManager;
        }

        public void Success(string message, bool keepAfterRouteChange = false, bool fade = true) => Add(message, Severity.Success, keepAfterRouteChange, fade);

        public void Error(string message, bool keepAfterRouteChange = false, bool fade = true) => Add(message, Severity.Error, keepAfterRouteChange, fade);

        private void Add(string message, Severity severity, bool keepAfterRouteChange, bool fade)
        {
            // A message that should not fade needs user interaction to close.
            var shown = snackbar.Add(message, severity, config => config.RequireInteraction = !fade);
            // Without a snackbar instance there is nothing to remove, and kept messages need no
            // navigation handler.
            if (shown == null || keepAfterRouteChange)
                return;

            // The handler is declared first so the lambda can refer to itself and unsubscribe,
            // making it run for only the first location change.
            EventHandler<LocationChangedEventArgs>? handler = null;
            handler = (_, _) =>
            {
                snackbar.Remove(shown);
                navigationManager.LocationChanged -= handler;
            };
            navigationManager.LocationChanged += handler;
        }
    }
}
