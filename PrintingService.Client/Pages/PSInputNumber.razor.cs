/*
 * Renders a MudBlazor numeric field for whatever T the parent binds, such as int. It forwards
 * Value, Label and For and hands each edited value back through ValueChanged.
 */
using System.Linq.Expressions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

namespace PrintingService.Client.Pages;

public class PSInputNumber<T> : ComponentBase
{
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Label { get; set; }

    /// <summary>
    /// Starts at T's default until the parent supplies Value, for example 0 when T is int.
    /// </summary>
    [Parameter]
    public virtual T Value { get; set; } = default!;

    [Parameter]
    public EventCallback<T> ValueChanged { get; set; }

    [Parameter]
    public Expression<Func<T>>? ValueExpression { get; set; }

    [Parameter]
    public Expression<Func<T>>? For { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudNumericField<T>>(0);
        builder.AddAttribute(1, "Value", Value);
        builder.AddAttribute(2, "Label", Label);
        builder.AddAttribute(3, "For", For);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<T>(this, ValueChanged));
        builder.CloseComponent();
    }
}
