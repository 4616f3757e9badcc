/*
 * Splits error codes into client-caused and server-caused groups.
 */
namespace PrintingService.Abstractions
{
    public enum PrintingServiceErrorCodeCategory
    {
        ClientError,
        ServerError
    }
}
