/*
 * Renders a text box for the file path and a checkbox for recreating the file, each reading from
 * and writing straight into the Value object the parent passes in.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace PrintingService.Client.Pages.PrinterSettings
{
    /// <summary>
    /// Editor for a printer that writes to a file; edits the bound Value in place.
    /// </summary>
    public class FilePortSettings : ComponentBase
    {
        [Parameter]
        public PrintingService.Drivers.FilePortSettings Value { get; set; } = null!;
        [Parameter]
        public EventCallback<PrintingService.Drivers.FilePortSettings> ValueChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PSInputText>(0);
            builder.AddAttribute(1, "Label", "File path");
            builder.AddAttribute(2, "Value", Value.FilePath);
            // The callback only assigns Value.FilePath and never raises ValueChanged, so the
            // parent sees the edit through the shared object rather than through a callback.
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Value.FilePath = value));
            // The expression points at the same property the callback writes; the ! only silences
            // the nullable warning for the lambda's string type.
            builder.AddAttribute(4, "ValueExpression", (Expression<Func<string>>)(() => Value.FilePath!));
            builder.CloseComponent();

            builder.OpenComponent<PSInputCheckbox>(5);
            builder.AddAttribute(6, "Label", "Always recreate file");
            builder.AddAttribute(7, "Value", Value.AlwaysRecreateFile);
            builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => Value.AlwaysRecreateFile = value));
            builder.AddAttribute(9, "ValueExpression", (Expression<Func<bool>>)(() => Value.AlwaysRecreateFile));
            builder.CloseComponent();
        }
    }
}
