namespace PrintingService.Client.Services
{
    /// <summary>
    /// Shows a message to the user; keepAfterRouteChange keeps it over the next navigation, fade lets it close by itself.
    /// </summary>
    public interface IAlertService
    {
        void Success(string message, bool keepAfterRouteChange = false, bool fade = true);
        void Error(string message, bool keepAfterRouteChange = false, bool fade = true);
    }
}
