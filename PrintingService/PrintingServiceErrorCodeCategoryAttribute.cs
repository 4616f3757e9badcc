/*
 * Attribute carrying a PrintingServiceErrorCodeCategory, fixed at construction because Category's
 * setter is private.
 */
using System;

namespace PrintingService;

public class PrintingServiceErrorCodeCategoryAttribute : Attribute
{
    public PrintingServiceErrorCodeCategoryAttribute(PrintingServiceErrorCodeCategory category)
    {
        Category = category;
    }

    public PrintingServiceErrorCodeCategory Category { get; private set; }
}
