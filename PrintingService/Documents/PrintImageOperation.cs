/*
 * Has no parameterless constructor, so width, height and a possibly null image byte array are set
 * together at construction.
 */
namespace PrintingService.Documents;

public class PrintImageOperation : TextDocumentOperation
{
    public PrintImageOperation(int width, int height, byte[]? image)
    {
        Image = image;
        Width = width;
        Height = height;
    }

    public byte[]? Image { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}
