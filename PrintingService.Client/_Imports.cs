/*
 * Declares a component in the client namespace whose render tree adds nothing, so rendering it
 * produces no output.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using PrintingService.Client.Pages;

namespace PrintingService.Client;

#pragma warning disable BL0005 // Component parameter should not be set outside of its component.
#pragma warning disable RZ10012 // Found markup element with unexpected name.
public class _Imports : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
    }
}
