/*
 * Renders a host text box and a numeric port box, both writing straight into the Value object the
 * parent passes in.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PrintingService.Client.Pages.PrinterSettings
{
    /// <summary>
    /// Editor for a printer's TCP/IP connection; edits the bound Value in place.
    /// </summary>
    public class NetworkPortSettings : ComponentBase
    {
        [Parameter]
        public PrintingService.Drivers.NetworkPortSettings Value { get; set; } = null!;
        [Parameter]
        public EventCallback<PrintingService.Drivers.NetworkPortSettings> ValueChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PSInputText>(0);
            builder.AddAttribute(1, "Label", "Host");
            builder.AddAttribute(2, "Value", Value.Host);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Value.Host = value));
            builder.AddAttribute(4, "ValueExpression", (Expression<Func<string>>)(() => Value.Host!));
            builder.CloseComponent();

            // The number input is typed to int to match Value.Port.
            builder.OpenComponent<PSInputNumber<int>>(5);
            builder.AddAttribute(6, "Label", "Port");
            builder.AddAttribute(7, "Value", Value.Port);
            // As with the host, the new port goes into Value.Port and ValueChanged is not raised,
            // so the parent reads the shared object.
            builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<int>(this, value => Value.Port = value));
            builder.AddAttribute(9, "ValueExpression", (Expression<Func<int>>)(() => Value.Port));
            builder.CloseComponent();
        }
    }
}
