/*
 * Renders an editing form for graphics ESC/POS printer settings as a MudBlazor grid, building the
 * render tree in code. Each parameter set casts the incoming settings object to the graphics
 * settings type and keeps it in a field. Every input reads from that object and writes back into
 * it through setter lambdas, so edits change the parameter instance itself. Helper methods return
 * render fragments for the inputs, and AddItem wraps each one in a grid cell; width and command
 * fields appear only while their preset is Custom.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using PrintingService.Client.Shared;
using PrintingService.Drivers;
using PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions;
using PrintingService.Drivers.EscPosPrinter.Abstractions;
using GraphicsPrinterSettings = PrintingService.Drivers.EscPosGraphicsPrinter.Abstractions.EscPosGraphicsPrinterSettings;

namespace PrintingService.Client.Pages.PrinterSettings
{
    public class EscPosGraphicsPrinterSettings : ComponentBase
    {
        [Parameter]
        public PrintingService.PrinterSettings? PrinterSettings { get; set; }

        [Parameter]
        public EventCallback<PrintingService.PrinterSettings?> PrinterSettingsChanged { get; set; }

        /// <summary>
        /// After each parameter set this holds the same reference as PrinterSettings, so the
        /// instance created here is replaced as soon as OnParametersSet runs.
        /// </summary>
        private GraphicsPrinterSettings settings = new GraphicsPrinterSettings();

        protected override void OnParametersSet()
        {
            // The as cast yields the same reference rather than a copy, so writes through settings
            // land in the object the parent passed in.
            settings = this.PrinterSettings as GraphicsPrinterSettings;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Nothing is rendered until a settings object has been supplied.
            if (PrinterSettings == null)
                return;

            builder.OpenComponent<MudGrid>(0);
            // Items take sequence numbers in steps of three because AddItem uses sequence,
            // sequence + 1 and sequence + 2. For example, the item at 11 occupies 11, 12 and 13,
            // and the next starts at 14. Fixed numbers, conditional items included, let Blazor's
            // diff match each frame to the same field across renders.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                AddItem(grid, 2, 4, EnumSelect("Width preset", false, settings.Preset, value => settings.Preset = value, () => settings.Preset, GetDescription));
                AddItem(grid, 5, 4, EnumSelect("Commands preset", false, settings.CommandsPreset, value => settings.CommandsPreset = value, () => settings.CommandsPreset, GetDescription));
                AddItem(grid, 8, 4, EnumSelect("Control code type", false, settings.ControlCodeType, value => settings.ControlCodeType = value, () => settings.ControlCodeType, GetDescription));

                // Width fields show only under the Custom width preset. Picking a preset
                // re-renders this component, and so reveals or hides these fields, because the
                // change callback is created with this as its receiver.
                if (settings.Preset == EscPosGraphicsPrinterWidthPreset.Custom)
                {
                    AddItem(grid, 11, 4, EnumSelect("Paper width", false, settings.PaperWidth, value => settings.PaperWidth = value, () => settings.PaperWidth, GetDescription));
                    AddItem(grid, 14, 4, NumberInput("Printable chars (regular font)", settings.PrintableCharsRegular, value => settings.PrintableCharsRegular = value, () => settings.PrintableCharsRegular));
                    AddItem(grid, 17, 4, NumberInput("Dpi", settings.Dpi, value => settings.Dpi = value, () => settings.Dpi));
                }

                // Print method, chunk limits and raw ESC sequences are editable only under the
                // Custom commands preset.
                if (settings.CommandsPreset == EscPosGraphicsPrinterCommandsPreset.Custom)
                {
                    AddItem(grid, 20, 4, EnumSelect("Print method", false, settings.PrintMethod, value => settings.PrintMethod = value, () => settings.PrintMethod, GetDescription));
                    AddItem(grid, 23, 4, NumberInput("Chunk lines split (0 - unlimited)", settings.ChunkLines, value => settings.ChunkLines = value, () => settings.ChunkLines));
                    AddItem(grid, 26, 4, NumberInput("Chunk height split (0 - unlimited)", settings.ChunkHeight, value => settings.ChunkHeight = value, () => settings.ChunkHeight));
                    AddItem(grid, 29, 4, TextInput("ESC StartPrinting", settings.EscStartPrinting, value => settings.EscStartPrinting = value, () => settings.EscStartPrinting));
                    AddItem(grid, 32, 4, TextInput("ESC EndPrinting", settings.EscEndPrinting, value => settings.EscEndPrinting = value, () => settings.EscEndPrinting));
                    AddItem(grid, 35, 4, TextInput("ESC BeforeChunk", settings.EscBeforeChunk, value => settings.EscBeforeChunk = value, () => settings.EscBeforeChunk));
                    AddItem(grid, 38, 4, TextInput("ESC AfterChunk", settings.EscAfterChunk, value => settings.EscAfterChunk = value, () => settings.EscAfterChunk));
                    AddItem(grid, 41, 4, TextInput("ESC Cut", settings.EscCut, value => settings.EscCut = value, () => settings.EscCut));
                    AddItem(grid, 44, 4, TextInput("ESC DrawerKickout", settings.EscDrawerKickOut, value => settings.EscDrawerKickOut = value, () => settings.EscDrawerKickOut));
                }

                AddItem(grid, 47, 4, NumberInput("Line feed before", settings.LineFeedBefore, value => settings.LineFeedBefore = value, () => settings.LineFeedBefore));
                AddItem(grid, 50, 4, NumberInput("Line feed after", settings.LineFeedAfter, value => settings.LineFeedAfter = value, () => settings.LineFeedAfter));
                // A width of 12 spans a full row of MudGrid's twelve-column layout, while the
                // other items use 4, three to a row.
                AddItem(grid, 53, 12, PortSettingsInput());
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Opens one MudItem with the given xs column span and the content as its child. Callers
        /// must leave room for the three consecutive sequence numbers it consumes.
        /// </summary>
        private static void AddItem(RenderTreeBuilder builder, int sequence, int xs, RenderFragment content)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddAttribute(sequence + 1, "xs", xs);
            builder.AddAttribute(sequence + 2, "ChildContent", content);
            builder.CloseComponent();
        }

        /// <summary>
        /// Looks up the enum member named by value.ToString() and returns its DescriptionAttribute
        /// text. The null-forgiving access assumes each member of T carries that attribute. This
        /// supplies the option labels for the preset and control code selects.
        /// </summary>
        private static string GetDescription<T>(T value) where T : struct, Enum
        {
            return typeof(T).GetMember(value.ToString()).First().GetCustomAttribute<DescriptionAttribute>()!.Description;
        }

        /// <summary>
        /// Lists every value of T in Enum.GetValues order, labelled by the supplied formatter. The
        /// fragment captures value when it is built, so the select shows what settings held during
        /// that render.
        /// </summary>
        private RenderFragment EnumSelect<T>(string label, bool required, T value, Action<T> setValue, Expression<Func<T>> valueExpression, Func<T, string> text) where T : struct, Enum => builder =>
        {
            builder.OpenComponent<PSInputSelect<T>>(0);
            builder.AddAttribute(1, "Label", label);
            builder.AddAttribute(2, "Required", required);
            builder.AddAttribute(3, "Value", value);
            builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
            // The expression is passed with Value and ValueChanged, the pattern Blazor inputs use
            // to identify the bound field.
            builder.AddAttribute(5, "ValueExpression", valueExpression);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(items =>
            {
                // The loop reuses sequence numbers 7 to 9 for each item, which is how Blazor
                // expects repeated content from one code location to be numbered.
                foreach (var item in Enum.GetValues<T>())
                {
                    items.OpenComponent<PSInputSelectItem<T>>(7);
                    items.AddAttribute(8, "Value", item);
                    items.AddAttribute(9, "Text", text(item));
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Built the same way as TextInput but for integers; the callback writes the new value into
        /// settings and re-renders this component.
        /// </summary>
        private RenderFragment NumberInput(string label, int value, Action<int> setValue, Expression<Func<int>> valueExpression) => builder =>
        {
            builder.OpenComponent<PSInputNumber<int>>(0);
            builder.AddAttribute(1, "Label", label);
            builder.AddAttribute(2, "Value", value);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<int>(this, setValue));
            builder.AddAttribute(4, "ValueExpression", valueExpression);
            builder.CloseComponent();
        };

        private RenderFragment TextInput(string label, string value, Action<string> setValue, Expression<Func<string>> valueExpression) => builder =>
        {
            builder.OpenComponent<PSInputText>(0);
            builder.AddAttribute(1, "Label", label);
            builder.AddAttribute(2, "Value", value);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddAttribute(4, "ValueExpression", valueExpression);
            builder.CloseComponent();
        };

        private RenderFragment PortSettingsInput() => builder =>
        {
            // Port type options are labelled with value.ToString() rather than descriptions, and
            // this select is marked required.
            builder.AddContent(0, EnumSelect("Port Type", true, settings.PortSettings.PortType, value => settings.PortSettings.PortType = value, () => settings.PortSettings.PortType, value => value.ToString()));

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "style", "margin-left:30px");
            // Each case has its own sequence numbers, so Blazor treats the COM, LPT, TCP/IP, USB
            // and file editors as distinct components and swaps one for another when the port type
            // changes. A port type not listed here leaves the indented div empty.
            switch (settings.PortSettings.PortType)
            {
                case PrinterPortType.COM:
                    builder.OpenComponent<ComPortSettings>(3);
                    builder.AddAttribute(4, "Value", settings.PortSettings.ComPort);
                    // Each sub-editor receives the current port object and, through its callback,
                    // stores the edited object back on PortSettings.
                    builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<Drivers.ComPortSettings>(this, value => settings.PortSettings.ComPort = value));
                    builder.CloseComponent();
                    break;
                case PrinterPortType.LPT:
                    builder.OpenComponent<LptPortSettings>(6);
                    builder.AddAttribute(7, "Value", settings.PortSettings.LptPort);
                    builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<Drivers.LptPortSettings>(this, value => settings.PortSettings.LptPort = value));
                    builder.CloseComponent();
                    break;
                case PrinterPortType.TCP_IP:
                    builder.OpenComponent<NetworkPortSettings>(9);
                    builder.AddAttribute(10, "Value", settings.PortSettings.NetworkPort);
                    builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<Drivers.NetworkPortSettings>(this, value => settings.PortSettings.NetworkPort = value));
                    builder.CloseComponent();
                    break;
                case PrinterPortType.USB:
                    builder.OpenComponent<UsbPortSettings>(12);
                    builder.AddAttribute(13, "Value", settings.PortSettings.UsbPort);
                    builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<Drivers.UsbPortSettings>(this, value => settings.PortSettings.UsbPort = value));
                    builder.CloseComponent();
                    break;
                case PrinterPortType.FILE:
                    builder.OpenComponent<FilePortSettings>(15);
                    builder.AddAttribute(16, "Value", settings.PortSettings.FilePort);
                    builder.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<Drivers.FilePortSettings>(this, value => settings.PortSettings.FilePort = value));
                    builder.CloseComponent();
                    break;
            }
            builder.CloseElement();
        };
    }
}
