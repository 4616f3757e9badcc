/*
 * Renders a select of USB types, a select of the USB ports the Web API reports, and, for the
 * Custom type only, text boxes for the class GUID and name suffix. Every input writes straight
 * into the Value object passed by the parent. The port list is fetched once when the component
 * initializes and is kept in a field that the port select reads on every render.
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
    /// <summary>
    /// Editor for a printer's USB connection; lists the connected USB ports and edits the bound Value in place.
    /// ClassGuid and NameSuffix are shown only for the Custom USB type.
    /// </summary>
    public class UsbPortSettings : ComponentBase
    {
        [Parameter]
        public PrintingService.Drivers.UsbPortSettings Value { get; set; } = null!;
        [Parameter]
        public EventCallback<PrintingService.Drivers.UsbPortSettings> ValueChanged { get; set; }

        /// <summary>
        /// Supplied by dependency injection and used only to fetch the port list.
        /// </summary>
        [Inject]
        IPrintingManagementService PrintingManagementService { get; set; } = null!;

        /// <summary>
        /// Starts as an empty list so the first render, which can happen before the fetch finishes,
        /// draws a port select with no items.
        /// </summary>
        IEnumerable<UsbPortInfo> usbPorts = new List<UsbPortInfo>();
        protected override async Task OnInitializedAsync()
        {
            // When this awaited call completes, ComponentBase renders again, and the port select
            // then lists the fetched ports.
            usbPorts = await PrintingManagementService.GetUsbPorts();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PSInputSelect<UsbPortType>>(0);
            builder.AddAttribute(1, "Label", "USB Type");
            builder.AddAttribute(2, "ShowDefaultOption", false);
            builder.AddAttribute(3, "Value", Value.UsbType);
            builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<UsbPortType>(this, value => Value.UsbType = value));
            builder.AddAttribute(5, "ValueExpression", (Expression<Func<UsbPortType>>)(() => Value.UsbType));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(items =>
            {
                // One item per UsbPortType value, labelled with the value's name, so a new enum
                // member appears without changes here.
                foreach (UsbPortType option in Enum.GetValues<UsbPortType>())
                {
                    items.OpenComponent<PSInputSelectItem<UsbPortType>>(7);
                    items.AddAttribute(8, "Value", option);
                    items.AddAttribute(9, "Text", option.ToString());
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<PSInputSelect<string>>(10);
            builder.AddAttribute(11, "Label", "USB Port");
            builder.AddAttribute(12, "Value", Value.UsbId);
            builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Value.UsbId = value));
            builder.AddAttribute(14, "ValueExpression", (Expression<Func<string>>)(() => Value.UsbId!));
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(items =>
            {
                // Each port's DeviceId is both the stored value and the shown text, so UsbId ends
                // up holding the chosen port's device id.
                foreach (UsbPortInfo port in usbPorts)
                {
                    items.OpenComponent<PSInputSelectItem<string>>(16);
                    items.AddAttribute(17, "Value", port.DeviceId);
                    items.AddAttribute(18, "Text", port.DeviceId);
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();

            // Checked on each render; because the type callback is created with this component as
            // receiver, choosing Custom re-renders it and the two extra fields appear at once.
            // Switching away only hides them: ClassGuid and NameSuffix keep their values in Value.
            if (Value.UsbType == UsbPortType.Custom)
            {
                builder.OpenComponent<PSInputText>(19);
                builder.AddAttribute(20, "Label", "Class GUID");
                builder.AddAttribute(21, "Value", Value.ClassGuid);
                builder.AddAttribute(22, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Value.ClassGuid = value));
                builder.AddAttribute(23, "ValueExpression", (Expression<Func<string>>)(() => Value.ClassGuid!));
                builder.CloseComponent();

                builder.OpenComponent<PSInputText>(24);
                builder.AddAttribute(25, "Label", "Name suffix");
                builder.AddAttribute(26, "Value", Value.NameSuffix);
                builder.AddAttribute(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Value.NameSuffix = value));
                builder.AddAttribute(28, "ValueExpression", (Expression<Func<string>>)(() => Value.NameSuffix!));
                builder.CloseComponent();
            }
        }
    }
}
