/*
 * Describes a failure with an error code, message and optional detail strings.
 */
namespace PrintingService
{
    public class ErrorResponse
    {
        public PrintingServiceErrorCode Code { get; set; }
        public string Message { get; set; }
        public string[] Details { get; set; }
    }
}
