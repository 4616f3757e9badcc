/*
 * Builds the whole HTML page in code: static head markup that loads the MudBlazor stylesheet, a
 * HeadOutlet, and a body holding the Routes component followed by the Blazor and MudBlazor
 * scripts. The sequence numbers are fixed constants because the renderer matches elements between
 * renders by them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace PrintingService.Client;

/// <summary>
/// The page; Routes runs in interactive server render mode without prerendering.
/// </summary>
public class App : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<!DOCTYPE html>");
        builder.OpenElement(1, "html");
        builder.AddAttribute(2, "lang", "en");
        builder.OpenElement(3, "head");
        builder.AddMarkupContent(4, "<meta charset=\"utf-8\" /><meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\" /><base href=\"/\" /><title>Printing Service</title><link href=\"_content/MudBlazor/MudBlazor.min.css\" rel=\"stylesheet\" />");
        // HeadOutlet comes after the static head markup so that head content supplied by pages is
        // rendered inside the head element.
        builder.OpenComponent<HeadOutlet>(5);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(6, "body");
        builder.OpenComponent<Routes>(7);
        builder.AddComponentRenderMode(new InteractiveServerRenderMode(false));
        builder.CloseComponent();
        builder.AddMarkupContent(8, "<script src=\"_framework/blazor.web.js\"></script><script src=\"_content/MudBlazor/MudBlazor.min.js\"></script>");
        builder.CloseElement();
        builder.CloseElement();
    }
}
