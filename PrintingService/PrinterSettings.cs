/*
 * Each subclass must supply a read-only PrinterType string.
 */
using System;

namespace PrintingService;

public abstract class PrinterSettings
{
    public abstract String PrinterType { get; }
}
