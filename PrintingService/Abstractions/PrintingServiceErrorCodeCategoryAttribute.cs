/*
 * Attaches a PrintingServiceErrorCodeCategory to an error code member; PrintingServiceException
 * reads it by reflection to set ErrorCategory.
 */
using System;

namespace PrintingService.Abstractions
{
    public class PrintingServiceErrorCodeCategoryAttribute : Attribute
    {
        public PrintingServiceErrorCodeCategoryAttribute(PrintingServiceErrorCodeCategory category)
        {
            Category = category;
        }

        public PrintingServiceErrorCodeCategory Category { get; private set; }
    }
}
