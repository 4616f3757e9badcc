/*
 * Turns one option into a MudSelectItem carrying Value. Its visible text is Label, or Text when
 * Label is null; if both are null the option shows no text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

namespace PrintingService.Client.Pages;

public class PSInputSelectItem<T> : ComponentBase
{
    [Parameter] public string? Label { get; set; }
    [Parameter] public string? Text { get; set; }

    [Parameter]
    public virtual T Value { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudSelectItem<T>>(0);
        builder.AddAttribute(1, "Value", Value);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(labelBuilder =>
        {
            labelBuilder.AddContent(3, Label ?? Text);
        }));
        builder.CloseComponent();
    }
}
