/*
 * Horizontal placement for printed content, with Left as the default value 0.
 */
namespace PrintingService.Abstractions
{
    public enum ContentAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
