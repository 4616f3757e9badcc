/*
 * Printer record; Name and PrinterType carry the DataAnnotations [Required] attribute, and
 * Settings holds a concrete subclass of the abstract PrinterSettings when present.
 */
using System.ComponentModel.DataAnnotations;

namespace PrintingService;

public class Printer
{
    public int Id { get; set; }

    [Required]
    public string? Name { get; set; }

    [Required]
    public string? PrinterType { get; set; }

    public string? Description { get; set; }

    public bool DisableOutput { get; set; }

    public bool Default { get; set; }

    public PrinterSettings? Settings { get; set; }

    public Printer()
    {
    }
}
