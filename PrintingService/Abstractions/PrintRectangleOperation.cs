/*
 * Describes a rectangle by width and height in millimetres as doubles plus an integer border size;
 * the properties are get-only, so values are fixed at construction.
 */
namespace PrintingService.Abstractions
{
    public class PrintRectangleOperation : TextDocumentOperation
    {
        public PrintRectangleOperation(double widthMm, double heightMm, int borderSize)
        {
            WidthMm = widthMm;
            HeightMm = heightMm;
            BorderSize = borderSize;
        }

        public double WidthMm { get; }
        public double HeightMm { get; }
        public int BorderSize { get; }
    }
}
