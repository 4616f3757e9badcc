/*
 * Holds the output file path for file printing and whether that file is always recreated.
 */
namespace PrintingService.Abstractions
{
    public class FilePortSettings
    {
        public string FilePath { get; set; }
        public bool AlwaysRecreateFile { get; set; }
    }
}
