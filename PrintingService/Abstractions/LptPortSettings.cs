/*
 * Holds the name of the parallel port a printer is attached to.
 */
namespace PrintingService.Abstractions
{
    public class LptPortSettings
    {
        public string Name { get; set; }
    }
}
