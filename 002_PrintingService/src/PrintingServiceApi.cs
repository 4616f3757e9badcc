using PrintingService.Documents;

namespace PrintingService;

/// <summary>
/// Holds no state and declares only a public parameterless constructor.
/// </summary>
public class PrintingServiceApi
{
    public PrintingServiceApi()
    {
    }
}
