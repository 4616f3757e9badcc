/*
 * Renders an application bar that starts with a filled home button linking to "/" and then adds
 * whatever ChildContent the caller passes, so pages can put their own items after it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace PrintingService.Client.Pages;

public class PSAppBar : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAppBar>(0);
        builder.AddAttribute(1, "Color", Color.Default);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(bar =>
        {
            bar.OpenComponent<MudButton>(3);
            bar.AddAttribute(4, "StartIcon", Icons.Material.Filled.Home);
            bar.AddAttribute(5, "Href", "/");
            bar.AddAttribute(6, "Variant", Variant.Filled);
            bar.AddAttribute(7, "Color", Color.Primary);
            // AddMarkupContent inserts the label as raw markup rather than encoded text.
            bar.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(9, "Printing Service Manager")));
            bar.CloseComponent();

            // When ChildContent is null, only the home button appears.
            bar.AddContent(11, ChildContent);
        }));
        builder.CloseComponent();
    }
}
