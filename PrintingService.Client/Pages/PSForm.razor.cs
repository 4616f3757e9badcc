/*
 * Renders a titled page section that shows a form once a model is available and a spinner until
 * then. The title always renders. When Model is set, ChildContent goes inside a MudForm, followed
 * by a Save button that calls OnValidSubmit and a Cancel link to the site root. SubmitInProgress
 * disables Save, so a page can block repeat clicks while its own save runs. Callers switch from
 * spinner to form by supplying Model once their data has loaded.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

namespace PrintingService.Client.Pages;

public class PSForm : ComponentBase
{
    [Parameter] public string? Title { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public object? Model { get; set; }
    [Parameter] public Action? OnValidSubmit { get; set; }
    [Parameter] public bool SubmitInProgress { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "Typo", Typo.h4);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.AddContent(3, Title);
        }));
        builder.CloseComponent();

        // A null Model means the caller is still loading. ChildContent is rendered only inside
        // this branch, so callers may dereference their model inside it without a null check.
        if (Model != null)
        {
            builder.OpenComponent<MudForm>(4);
            builder.AddAttribute(5, "Model", Model);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(formBuilder =>
            {
                formBuilder.AddContent(7, ChildContent);
                formBuilder.AddMarkupContent(8, " ");
                formBuilder.OpenComponent<MudPaper>(9);
                formBuilder.AddAttribute(10, "Class", "pa-4 mt-4");
                formBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(paperBuilder =>
                {
                    paperBuilder.OpenComponent<MudButton>(12);
                    paperBuilder.AddAttribute(13, "Variant", Variant.Filled);
                    paperBuilder.AddAttribute(14, "Color", Color.Primary);
                    paperBuilder.AddAttribute(15, "Disabled", SubmitInProgress);
                    paperBuilder.AddAttribute(16, "DropShadow", false);
                    // The callback's receiver is this component, so after a click Blazor
                    // re-renders PSForm itself. If OnValidSubmit is null, the click does nothing.
                    paperBuilder.AddAttribute(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnValidSubmit?.Invoke()));
                    paperBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.AddContent(19, "Save");
                    }));
                    paperBuilder.CloseComponent();
                    paperBuilder.AddMarkupContent(20, " ");
                    paperBuilder.OpenComponent<MudButton>(21);
                    paperBuilder.AddAttribute(22, "Variant", Variant.Filled);
                    paperBuilder.AddAttribute(23, "Color", Color.Secondary);
                    paperBuilder.AddAttribute(24, "DropShadow", false);
                    // Cancel is a plain link to the root path and touches neither the model nor
                    // any callback.
                    paperBuilder.AddAttribute(25, "Href", "/");
                    paperBuilder.AddAttribute(26, "Class", "mx-2");
                    paperBuilder.AddAttribute(27, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.AddContent(28, "Cancel");
                    }));
                    paperBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            // Returning here keeps the spinner markup out of the tree whenever the form is shown.
            return;
        }

        builder.AddMarkupContent(29, "<div class=\"text-center p-3\"><span class=\"spinner-border spinner-border-lg align-center\"></span></div>");
    }
}
