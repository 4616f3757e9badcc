/*
 * Blazor page that loads one printer by the name in its route, shows an edit form built by hand in
 * the render tree, and saves the changes. OnInitializedAsync fetches the printer type list and the
 * printer, remembers the printer's current name, and sets PrinterTypeName, which looks up the
 * settings view type for that printer type. If the type is changed after loading, model.Settings
 * is replaced with a new instance from the registry. The settings card renders that view through
 * DynamicComponent. Submitting sends the remembered name together with the model, then shows an
 * alert and either navigates home or re-enables the form.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using PrintingService.Client.Services;

namespace PrintingService.Client.Pages;

[Route("/printing/edit/{printerName}")]
public class EditPrinter : ComponentBase
{
    /// <summary>
    /// Starts empty so the type select has no options until OnInitializedAsync replaces it.
    /// </summary>
    private IEnumerable<string> printerTypes = new List<string>();
    private Printer model;
    /// <summary>
    /// Name as loaded, used as the key for UpdatePrinter, since the form can change model.Name.
    /// </summary>
    private string printerOldName;
    private bool loading;
    /// <summary>
    /// Stays false during loading so that setting PrinterTypeName from the loaded printer keeps the
    /// settings that were loaded with it.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// When this is null, BuildFormFields leaves out the settings card.
    /// </summary>
    private Type printerSettingsType;

    [Inject]
    private IPrinterTypeRegistryService PrinterTypeRegistryService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IPrintingManagementService PrintingManagementService { get; set; }

    [Inject]
    private IAlertService AlertService { get; set; }

    private string _PrinterTypeName;

    /// <summary>
    /// The setter acts only when the value changes. For example, if the loaded type is "A" and the
    /// user picks "B", the view type and model.PrinterType become "B" and Settings becomes a new
    /// "B" instance. Picking "A" again also gives a new instance, so the loaded settings are not
    /// restored.
    /// </summary>
    public string PrinterTypeName
    {
        get => _PrinterTypeName;
        set
        {
            if (_PrinterTypeName != value)
            {
                _PrinterTypeName = value;
                printerSettingsType = PrinterTypeRegistryService.GetPrinterSettingsViewType(value);
                model.PrinterType = value;
                if (isInitialized)
                {
                    model.Settings = PrinterTypeRegistryService.GetPrinterSettingsInstance(model.PrinterType);
                }
            }
        }
    }

    [Parameter]
    public string printerName
    {
        get;
        set;
    }

    /// <summary>
    /// Sequence numbers are fixed constants, which lets the renderer diff the tree between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PSForm>(0);
        builder.AddAttribute(1, "Title", "Edit Printer");
        builder.AddAttribute(2, "Model", model);
        builder.AddAttribute(3, "OnValidSubmit", new Action(OnValidSubmit));
        builder.AddAttribute(4, "SubmitInProgress", loading);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildFormFields);
        builder.CloseComponent();
    }

    private void BuildFormFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PSInputText>(0);
        builder.AddAttribute(1, "Label", "Name");
        builder.AddAttribute(2, "For", (Expression<Func<string>>)(() => model.Name));
        builder.AddAttribute(3, "Value", model.Name);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.Name = value));
        builder.AddAttribute(5, "ValueExpression", (Expression<Func<string>>)(() => model.Name));
        builder.CloseComponent();

        builder.OpenComponent<PSInputText>(6);
        builder.AddAttribute(7, "Label", "Description");
        builder.AddAttribute(8, "Value", model.Description);
        builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.Description = value));
        builder.AddAttribute(10, "ValueExpression", (Expression<Func<string>>)(() => model.Description));
        builder.CloseComponent();

        builder.OpenComponent<PSInputSelect<string>>(11);
        builder.AddAttribute(12, "Label", "Select printer type");
        builder.AddAttribute(13, "For", (Expression<Func<string>>)(() => model.PrinterType));
        builder.AddAttribute(14, "Value", PrinterTypeName);
        // Goes through the property setter rather than model.PrinterType, so the settings view
        // type is looked up again and the settings may be reset.
        builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PrinterTypeName = value));
        builder.AddAttribute(16, "ValueExpression", (Expression<Func<string>>)(() => PrinterTypeName));
        // Options come from printerTypes, and each type string is used as both the value and the
        // display text.
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(itemsBuilder =>
        {
            foreach (var printerType in printerTypes)
            {
                itemsBuilder.OpenComponent<PSInputSelectItem<string>>(0);
                itemsBuilder.AddAttribute(1, "Value", printerType);
                itemsBuilder.AddAttribute(2, "Text", printerType);
                itemsBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();

        builder.OpenComponent<PSInputCheckbox>(18);
        builder.AddAttribute(19, "Label", "Disable output");
        builder.AddAttribute(20, "Value", model.DisableOutput);
        builder.AddAttribute(21, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => model.DisableOutput = value));
        builder.AddAttribute(22, "ValueExpression", (Expression<Func<bool>>)(() => model.DisableOutput));
        builder.CloseComponent();

        builder.OpenComponent<PSInputCheckbox>(23);
        builder.AddAttribute(24, "Label", "Default");
        builder.AddAttribute(25, "Value", model.Default);
        builder.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => model.Default = value));
        builder.AddAttribute(27, "ValueExpression", (Expression<Func<bool>>)(() => model.Default));
        builder.CloseComponent();

        if (printerSettingsType != null)
        {
            builder.OpenComponent<MudCard>(28);
            builder.AddAttribute(29, "ChildContent", (RenderFragment)BuildSettingsCard);
            builder.CloseComponent();
        }
    }

    private void BuildSettingsCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCardHeader>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(headerBuilder =>
        {
            headerBuilder.OpenComponent<MudText>(0);
            headerBuilder.AddAttribute(1, "Typo", Typo.h5);
            headerBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(textBuilder =>
            {
                // The header shows the type name followed by " settings", for example "A
                // settings".
                textBuilder.AddContent(0, model.PrinterType);
                textBuilder.AddContent(1, " settings");
            }));
            headerBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudCardContent>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            // DynamicComponent creates a component of the resolved type and passes model.Settings
            // as its PrinterSettings parameter.
            contentBuilder.OpenComponent<DynamicComponent>(0);
            contentBuilder.AddAttribute(1, "Type", printerSettingsType);
            contentBuilder.AddAttribute(2, "Parameters", new Dictionary<string, object>
            {
                { "PrinterSettings", model.Settings }
            });
            contentBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // loading is true while the fetches are awaited, so the form shows its submit-in-progress
        // state.
        isInitialized = false;
        loading = true;
        printerTypes = await PrintingManagementService.GetPrinterTypes();
        // A null route value is sent as an empty string. The null-forgiving operator on the next
        // line means a missing printer is not handled here.
        var printer = await PrintingManagementService.GetPrinterByName(printerName ?? "");
        printerOldName = printer!.Name;
        model = printer;
        // This runs while isInitialized is false, so it sets the view type and PrinterType but
        // keeps the loaded Settings.
        PrinterTypeName = printer.PrinterType;
        loading = false;

        isInitialized = true;
    }

    /// <summary>
    /// async void is needed to match the Action handed to PSForm, so every failure must be caught
    /// here. Otherwise it would not reach the caller.
    /// </summary>
    private async void OnValidSubmit()
    {
        loading = true;

        try
        {
            if (printerName is null)
            {
                throw new InvalidOperationException("printerName is null");
            }

            if (model is null)
            {
                throw new InvalidOperationException("model is null");
            }

            // The old name picks out the stored printer, so a renamed model updates that same
            // record.
            await PrintingManagementService.UpdatePrinter(printerOldName, model);
            AlertService.Success("Printer updated successfully", true);
            NavigationManager.NavigateTo("/", false);
        }
        catch (Exception e)
        {
            AlertService.Error(e.Message);
            // loading is reset only on failure, because on success the page navigates away.
            // StateHasChanged is needed because this handler is not awaited by the renderer.
            loading = false;
            StateHasChanged();
        }
    }
}
