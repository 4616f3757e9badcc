/*
 * Lays out every page: the MudBlazor theme, popover, dialog and snackbar providers, then an app
 * bar above the main content area that shows the routed page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using PrintingService.Client.Pages;

namespace PrintingService.Client.Shared;

public class MainLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The providers are rendered once here, so MudBlazor dialogs, popovers and the snackbars
        // AlertService adds have a place to appear on every page.
        builder.OpenComponent<MudThemeProvider>(0);
        builder.CloseComponent();
        builder.OpenComponent<MudPopoverProvider>(1);
        builder.CloseComponent();
        builder.OpenComponent<MudDialogProvider>(2);
        builder.CloseComponent();
        builder.OpenComponent<MudSnackbarProvider>(3);
        builder.CloseComponent();
        builder.OpenComponent<MudLayout>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(layout =>
        {
            layout.OpenComponent<PSAppBar>(6);
            layout.CloseComponent();
            layout.OpenComponent<MudMainContent>(7);
            layout.AddAttribute(8, "Class", "px-4");
            layout.AddAttribute(9, "ChildContent", Body);
            layout.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
