/*
 * Renders a dense MudSelect for a bound value of type T and fills its dropdown with an optional
 * placeholder entry followed by the caller's items. Changes go back through ValueChanged, and
 * Strict and Required pass straight to MudSelect.
 */
using System.Linq.Expressions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

namespace PrintingService.Client.Pages;

public class PSInputSelect<T> : ComponentBase
{
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Label { get; set; }

    [Parameter]
    public virtual T Value { get; set; } = default!;

    [Parameter]
    public EventCallback<T> ValueChanged { get; set; }

    [Parameter]
    public Expression<Func<T>>? ValueExpression { get; set; }

    [Parameter]
    public Expression<Func<T>>? For { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Defaults to true. Callers that list every valid value, such as all members of an enum, set
    /// it to false to leave the placeholder out.
    /// </summary>
    [Parameter]
    public bool ShowDefaultOption { get; set; } = true;

    [Parameter] public bool Strict { get; set; }
    [Parameter] public bool Required { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudSelect<T>>(0);
        builder.AddAttribute(1, "Value", Value);
        builder.AddAttribute(2, "Dense", true);
        builder.AddAttribute(3, "Label", Label);
        builder.AddAttribute(4, "For", For);
        builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<T>(this, ValueChanged));
        builder.AddAttribute(11, "Strict", Strict);
        builder.AddAttribute(12, "Required", Required);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(itemsBuilder =>
        {
            if (ShowDefaultOption)
            {
                itemsBuilder.OpenComponent<PSInputSelectItem<T>>(7);
                // The placeholder carries default(T). Choosing it sends 0 for int, null for a
                // reference type, or the zero-valued member for an enum back through ValueChanged.
                itemsBuilder.AddAttribute(8, "Value", default(T));
                itemsBuilder.AddAttribute(9, "Label", "- Please select value -");
                itemsBuilder.CloseComponent();
            }

            // Caller items come after the placeholder, so the placeholder is always first when
            // shown.
            itemsBuilder.AddContent(10, ChildContent);
        }));
        builder.CloseComponent();
    }
}
