/*
 * Describes a configured printer; Name and PrinterType carry Required annotations for validation,
 * and Settings holds type-specific options through the abstract PrinterSettings.
 */
using System.ComponentModel.DataAnnotations;

namespace PrintingService.Abstractions
{
    public class Printer
    {
        public int Id { get; set; }

        [Required]
        public string Name { get; set; }

        [Required]
        public string PrinterType { get; set; }

        public string Description { get; set; }
        public bool DisableOutput { get; set; }

        public bool Default { get; set; }

        public PrinterSettings Settings { get; set; }
    }
}
