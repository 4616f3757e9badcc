/*
 * Serves the /settings page. It loads the current settings from the management service and edits
 * the port, log level and log path in a PSForm. On Save it sends the edited object back. While
 * loading, model stays null and PSForm shows its spinner. Each input's change callback writes
 * straight into model, so the object saved is the same one being edited. On success the page
 * raises an alert and navigates home; on failure it shows the error and re-enables Save.
 */
using System.Linq.Expressions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using PrintingService.Client.Services;

namespace PrintingService.Client.Pages;

[Route("/settings")]
public class SettingsView : ComponentBase
{
    [Inject]
    private IPrinterTypeRegistryService PrinterTypeRegistryService { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private IPrintingManagementService PrintingManagementService { get; set; } = null!;

    [Inject]
    private IAlertService AlertService { get; set; } = null!;

    /// <summary>
    /// Stays null until OnInitializedAsync finishes. PSForm renders the field inputs only once it
    /// is set.
    /// </summary>
    private Settings? model;
    private bool loading;
    private bool isInitialized;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PSForm>(0);
        builder.AddAttribute(1, "Title", "Settings");
        builder.AddAttribute(2, "Model", model);
        builder.AddAttribute(3, "OnValidSubmit", new Action(OnValidSubmit));
        builder.AddAttribute(4, "SubmitInProgress", loading);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(formBuilder =>
        {
            formBuilder.OpenComponent<PSInputNumber<int>>(6);
            formBuilder.AddAttribute(7, "Label", "Port");
            // The model! dereferences in this fragment run only when PSForm renders ChildContent,
            // and PSForm does that only for a non-null Model.
            formBuilder.AddAttribute(8, "ValueExpression", (Expression<Func<int>>)(() => model!.Port));
            formBuilder.AddAttribute(9, "Value", model!.Port);
            // The receiver is this page, so after the write Blazor re-renders SettingsView and the
            // new Port flows back down as Value.
            formBuilder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<int>(this, value => model!.Port = value));
            formBuilder.AddAttribute(11, "For", (Expression<Func<int>>)(() => model!.Port));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(12, " ");

            formBuilder.OpenComponent<PSInputSelect<LogLevel>>(13);
            formBuilder.AddAttribute(14, "Label", "Log Level");
            formBuilder.AddAttribute(15, "ShowDefaultOption", false);
            formBuilder.AddAttribute(16, "ValueExpression", (Expression<Func<LogLevel>>)(() => model!.LogLevel));
            formBuilder.AddAttribute(17, "Value", model!.LogLevel);
            formBuilder.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<LogLevel>(this, value => model!.LogLevel = value));
            formBuilder.AddAttribute(19, "For", (Expression<Func<LogLevel>>)(() => model!.LogLevel));
            formBuilder.AddAttribute(20, "ChildContent", (RenderFragment)(itemsBuilder =>
            {
                // Adds one item per LogLevel member, labelled with its name. The placeholder is
                // switched off above because every valid choice is already listed.
                foreach (var x in Enum.GetValues<LogLevel>())
                {
                    itemsBuilder.OpenComponent<PSInputSelectItem<LogLevel>>(21);
                    itemsBuilder.AddAttribute(22, "Value", x);
                    itemsBuilder.AddAttribute(23, "Label", x.ToString());
                    itemsBuilder.CloseComponent();
                }
            }));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(24, " ");

            formBuilder.OpenComponent<PSInputText>(25);
            formBuilder.AddAttribute(26, "Label", "Log path");
            formBuilder.AddAttribute(27, "Value", model!.LogPath);
            formBuilder.AddAttribute(28, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model!.LogPath = value));
            formBuilder.AddAttribute(29, "ValueExpression", (Expression<Func<string>>)(() => model!.LogPath));
            formBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        isInitialized = false;

        loading = true;
        model = await PrintingManagementService.GetSettings();
        loading = false;

        isInitialized = true;
    }

    /// <summary>
    /// Exceptions from the save are caught below, so none escape this async void handler.
    /// </summary>
    private async void OnValidSubmit()
    {
        loading = true;
        // PSForm's event renders only PSForm, so this page renders by hand to pass SubmitInProgress.
        StateHasChanged();

        try
        {
            if (model is null)
                throw new InvalidOperationException("model is null");

            await PrintingManagementService.UpdateSettings(model);
            AlertService.Success("Settings updated successfully", true, true);
            // loading stays true on success, which keeps Save disabled until the page navigates
            // away.
            NavigationManager.NavigateTo("/", false, false);
        }
        catch (Exception e)
        {
            // Resetting loading and re-rendering re-enables Save so the user can change the values
            // and retry.
            AlertService.Error(e.Message, true, false);
            loading = false;
            StateHasChanged();
        }
    }
}
