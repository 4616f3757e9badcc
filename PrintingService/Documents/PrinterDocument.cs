/*
 * Base document with a user and a description, both nullable and left null by the parameterless
 * constructor.
 */
namespace PrintingService.Documents;

public class PrinterDocument
{
    public PrinterDocument()
    {
    }

    public PrinterDocument(string? user, string? description)
    {
        User = user;
        Description = description;
    }

    public string? User { get; set; }

    public string? Description { get; set; }
}
