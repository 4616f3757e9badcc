/*
 * Base for printable documents, holding user and description; TextDocument derives from it and
 * passes both values up through the two-argument constructor.
 */
namespace PrintingService.Abstractions
{
    public class PrinterDocument
    {
        public PrinterDocument()
        {
        }

        public PrinterDocument(string user, string description)
        {
            User = user;
            Description = description;
        }

        public string User { get; set; }
        public string Description { get; set; }
    }
}
