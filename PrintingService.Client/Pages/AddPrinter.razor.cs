/*
 * Renders a form for creating a printer, collects its fields and type-specific settings into one
 * Printer model, and submits that model to the management service. OnInitializedAsync loads the
 * available printer type names that fill the type select. Choosing a type goes through the
 * PrinterTypeName setter, which swaps in a settings object and a settings view type for that
 * printer type. Once a view type is known, the form shows a card that renders it through
 * DynamicComponent. On a valid submit the model is sent to the service, then the page navigates
 * home or shows the error.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using PrintingService.Client.Services;

namespace PrintingService.Client.Pages
{
    [Route("/printing/add")]
    public class AddPrinter : ComponentBase
    {
        [Inject]
        private IPrinterTypeRegistryService PrinterTypeRegistryService { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IPrintingManagementService PrintingManagementService { get; set; }

        [Inject]
        private IAlertService AlertService { get; set; }

        /// <summary>
        /// Single model shared by every input binding, the form's Model parameter and the
        /// AddPrinter call.
        /// </summary>
        private Printer model = new Printer();

        /// <summary>
        /// Fed to the form's SubmitInProgress; it is true while printer types are loading and while
        /// a submit is in flight.
        /// </summary>
        private bool loading = false;

        private IEnumerable<string> printerTypes = new List<string>();

        /// <summary>
        /// Null until a printer type is chosen, so the settings card is left out of the form until
        /// then.
        /// </summary>
        private Type printerSettingsType = null;
        private string _PrinterTypeName;
        public string PrinterTypeName
        {
            get => _PrinterTypeName;
            set
            {
                // Only a real change resets the settings, so setting the same type again keeps the
                // settings object already on the model.
                if (_PrinterTypeName != value)
                {
                    _PrinterTypeName = value;
                    model.PrinterType = value;
                    // Settings are replaced with the registry's instance for the new type, so
                    // switching from type A to type B leaves A's settings off the model.
                    model.Settings = PrinterTypeRegistryService.GetPrinterSettingsInstance(model.PrinterType);
                    printerSettingsType = PrinterTypeRegistryService.GetPrinterSettingsViewType(value);
                }
            }
        }

        /// <summary>
        /// Sequence numbers are fixed per source position, so inside the foreach every select item
        /// reuses 26 to 28, which the diff treats as repeated siblings.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PSForm>(0);
            builder.AddAttribute(1, "Title", "Add Printer");
            builder.AddAttribute(2, "Model", model);
            // The Action wraps an async void method, so the form cannot await the submit;
            // OnValidSubmit manages the loading state itself.
            builder.AddAttribute(3, "OnValidSubmit", new Action(OnValidSubmit));
            builder.AddAttribute(4, "SubmitInProgress", loading);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(formBuilder =>
            {
                formBuilder.OpenComponent<PSInputText>(6);
                formBuilder.AddAttribute(7, "Label", "Name");
                // For points validation messages at model.Name.
                formBuilder.AddAttribute(8, "For", (Expression<Func<string>>)(() => model.Name));
                formBuilder.AddAttribute(9, "Value", model.Name);
                formBuilder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => model.Name = value));
                formBuilder.AddAttribute(11, "ValueExpression", (Expression<Func<string>>)(() => model.Name));
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(12, "\r\n    ");

                formBuilder.OpenComponent<PSInputText>(13);
                formBuilder.AddAttribute(14, "Label", "Description");
                formBuilder.AddAttribute(15, "Value", model.Description);
                formBuilder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => model.Description = value));
                formBuilder.AddAttribute(17, "ValueExpression", (Expression<Func<string>>)(() => model.Description));
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(18, "\r\n    ");

                formBuilder.OpenComponent<PSInputSelect<string>>(19);
                formBuilder.AddAttribute(20, "Label", "Select printer type");
                formBuilder.AddAttribute(21, "For", (Expression<Func<string>>)(() => model.PrinterType));
                formBuilder.AddAttribute(22, "Value", PrinterTypeName);
                // Binds through PrinterTypeName rather than model.PrinterType so that the setter's
                // settings swap runs on every selection.
                formBuilder.AddAttribute(23, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => PrinterTypeName = value));
                formBuilder.AddAttribute(24, "ValueExpression", (Expression<Func<string>>)(() => PrinterTypeName));
                formBuilder.AddAttribute(25, "ChildContent", (RenderFragment)(selectBuilder =>
                {
                    // Empty until OnInitializedAsync completes, so the select first renders with
                    // no items.
                    foreach (string printerType in printerTypes)
                    {
                        selectBuilder.OpenComponent<PSInputSelectItem<string>>(26);
                        selectBuilder.AddAttribute(27, "Value", printerType);
                        selectBuilder.AddAttribute(28, "Text", printerType);
                        selectBuilder.CloseComponent();
                    }
                }));
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(29, "\r\n\r\n    ");

                formBuilder.OpenComponent<PSInputCheckbox>(30);
                formBuilder.AddAttribute(31, "Label", "Disable output");
                formBuilder.AddAttribute(32, "Value", model.DisableOutput);
                formBuilder.AddAttribute(33, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => model.DisableOutput = value));
                formBuilder.AddAttribute(34, "ValueExpression", (Expression<Func<bool>>)(() => model.DisableOutput));
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(35, "\r\n    ");

                formBuilder.OpenComponent<PSInputCheckbox>(36);
                formBuilder.AddAttribute(37, "Label", "Default");
                formBuilder.AddAttribute(38, "Value", model.Default);
                formBuilder.AddAttribute(39, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => model.Default = value));
                formBuilder.AddAttribute(40, "ValueExpression", (Expression<Func<bool>>)(() => model.Default));
                formBuilder.CloseComponent();

                // The card appears only after a type whose settings view type was returned has
                // been selected.
                if (printerSettingsType != null)
                {
                    formBuilder.OpenComponent<MudCard>(41);
                    formBuilder.AddAttribute(42, "ChildContent", (RenderFragment)(cardBuilder =>
                    {
                        cardBuilder.OpenComponent<MudCardHeader>(43);
                        cardBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(headerBuilder =>
                        {
                            headerBuilder.OpenComponent<MudText>(45);
                            headerBuilder.AddAttribute(46, "Typo", Typo.h5);
                            headerBuilder.AddAttribute(47, "ChildContent", (RenderFragment)(textBuilder =>
                            {
                                textBuilder.AddContent(48, model.PrinterType);
                                textBuilder.AddContent(49, " settings");
                            }));
                            headerBuilder.CloseComponent();
                        }));
                        cardBuilder.CloseComponent();
                        cardBuilder.AddMarkupContent(50, "\r\n            ");

                        cardBuilder.OpenComponent<MudCardContent>(51);
                        cardBuilder.AddAttribute(52, "ChildContent", (RenderFragment)(contentBuilder =>
                        {
                            contentBuilder.OpenComponent<DynamicComponent>(53);
                            contentBuilder.AddAttribute(54, "Type", printerSettingsType);
                            // The key must match the parameter name declared by the settings view
                            // component, or DynamicComponent cannot assign it.
                            contentBuilder.AddAttribute(55, "Parameters", new Dictionary<string, object>
                            {
                                { "PrinterSettings", model.Settings }
                            });
                            contentBuilder.CloseComponent();
                        }));
                        cardBuilder.CloseComponent();
                    }));
                    formBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Set before the await so the render that happens while the fetch is pending shows the
            // form as in progress.
            loading = true;

            printerTypes = await PrintingManagementService.GetPrinterTypes();

            loading = false;
        }

        /// <summary>
        /// Each exception from AddPrinter is caught here, since an async void method has no task to
        /// report failures through. On success, loading stays true because the page navigates away.
        /// </summary>
        private async void OnValidSubmit()
        {
            loading = true;
            try
            {
                await PrintingManagementService.AddPrinter(model);
                // keepAfterRouteChange keeps the alert visible after the navigation to the root
                // page.
                AlertService.Success("Printer added successfully", keepAfterRouteChange: true, fade: true);
                NavigationManager.NavigateTo("/", forceLoad: false);
            }
            catch (Exception ex)
            {
                AlertService.Error(ex.Message, keepAfterRouteChange: true);
                loading = false;
                // A manual re-render is needed here so the form shows the error and leaves its
                // in-progress state, because the form has no task to await when this handler
                // finishes.
                StateHasChanged();
            }
        }
    }
}
