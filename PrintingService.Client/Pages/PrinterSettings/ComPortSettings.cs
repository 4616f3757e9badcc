/*
 * Renders an editor for a serial port settings object passed in as Value. It shows a port-name
 * select, one select per enum-typed setting, and a checkbox for the parity check. The port names
 * come from the management service once the component initializes, and the enum selects are all
 * built by one shared helper. Each input writes its change straight into the matching property of
 * the passed-in Value object. Value must be set before the first render, because every input reads
 * its properties.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using PrintingService.Client.Services;
using PrintingService.Drivers;

namespace PrintingService.Client.Pages.PrinterSettings
{

    public class ComPortSettings : ComponentBase
    {
        [Parameter]
        public PrintingService.Drivers.ComPortSettings Value { get; set; }
        [Parameter]
        public EventCallback<PrintingService.Drivers.ComPortSettings> ValueChanged { get; set; }

        [Inject]
        IPrintingManagementService PrintingManagementService { get; set; }

        /// <summary>
        /// Starts as an empty list so a render that runs before the awaited port lookup finishes
        /// iterates nothing instead of failing on null.
        /// </summary>
        IEnumerable<string> comPorts = new List<string>();
        protected override async Task OnInitializedAsync()
        {
            // Once this await completes, the framework renders again and the port options appear.
            comPorts = await PrintingManagementService.GetComPorts();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PSInputSelect<string>>(0);
            builder.AddAttribute(1, "Label", "Port Name");
            // This is the only select here that passes false for Strict; the enum selects built by
            // AddEnumSelect pass true.
            builder.AddAttribute(2, "Strict", false);
            builder.AddAttribute(3, "Value", Value.Name);
            builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Value.Name = value));
            builder.AddAttribute(5, "ValueExpression", (Expression<Func<string>>)(() => Value.Name));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(items =>
            {
                foreach (string port in comPorts)
                {
                    items.OpenComponent<PSInputSelectItem<string>>(7);
                    items.AddAttribute(8, "Value", port);
                    items.AddAttribute(9, "Text", port);
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();

            // Each helper call opens its own region at 11, 22, 33 or 44. Inside a region the
            // sequence numbers 0 to 9 are scoped to it, so they don't clash with each other or
            // with the port select's 0 to 9. The checkbox then continues at 55.
            AddEnumSelect(builder, 11, "Baud Rate", Value.BaudRate, value => Value.BaudRate = value, () => Value.BaudRate);
            AddEnumSelect(builder, 22, "Data Bits", Value.DataBits, value => Value.DataBits = value, () => Value.DataBits);
            AddEnumSelect(builder, 33, "Handshake", Value.Handshake, value => Value.Handshake = value, () => Value.Handshake);
            AddEnumSelect(builder, 44, "Parity", Value.Parity, value => Value.Parity = value, () => Value.Parity);

            builder.OpenComponent<PSInputCheckbox>(55);
            builder.AddAttribute(56, "Label", "Check parity");
            builder.AddAttribute(57, "Value", Value.CheckParity);
            builder.AddAttribute(58, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => Value.CheckParity = value));
            builder.AddAttribute(59, "ValueExpression", (Expression<Func<bool>>)(() => Value.CheckParity));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds a select over TEnum inside its own region. setValue writes the chosen value back,
        /// and valueExpression names the bound property. For example, a call for Parity lists each
        /// defined Parity member, with the member name as its text.
        /// </summary>
        private void AddEnumSelect<TEnum>(RenderTreeBuilder builder, int sequence, string label, TEnum value, Action<TEnum> setValue, Expression<Func<TEnum>> valueExpression)
            where TEnum : struct, Enum
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<PSInputSelect<TEnum>>(0);
            builder.AddAttribute(1, "Label", label);
            builder.AddAttribute(2, "Strict", true);
            builder.AddAttribute(3, "Value", value);
            builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<TEnum>(this, setValue));
            builder.AddAttribute(5, "ValueExpression", valueExpression);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(items =>
            {
                foreach (TEnum option in Enum.GetValues<TEnum>())
                {
                    items.OpenComponent<PSInputSelectItem<TEnum>>(7);
                    items.AddAttribute(8, "Value", option);
                    items.AddAttribute(9, "Text", option.ToString());
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

    }
}
