/*
 * Declares the PrintingServiceApi type, which has no members of its own.
 */
namespace PrintingService.Abstractions
{
    public class PrintingServiceApi
    {

    }
}
