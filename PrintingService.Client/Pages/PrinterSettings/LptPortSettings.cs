/*
 * Renders one text box bound to the port name of the Value object passed by the parent, which it
 * changes in place.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PrintingService.Client.Pages.PrinterSettings
{
    /// <summary>
    /// Editor for a printer's parallel-port connection; edits the bound Value in place.
    /// </summary>
    public class LptPortSettings : ComponentBase
    {
        [Parameter]
        public PrintingService.Drivers.LptPortSettings Value { get; set; } = null!;
        [Parameter]
        public EventCallback<PrintingService.Drivers.LptPortSettings> ValueChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PSInputText>(0);
            builder.AddAttribute(1, "Label", "Port Name");
            builder.AddAttribute(2, "Value", Value.Name);
            // Edits land in Value.Name directly; ValueChanged is never invoked, so the parent sees
            // the change only through the shared object.
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Value.Name = value));
            builder.AddAttribute(4, "ValueExpression", (Expression<Func<string>>)(() => Value.Name!));
            builder.CloseComponent();
        }
    }
}
