/*
 * Works like the plain checkbox wrapper but for bool?. TriState lets the box show and cycle
 * through an indeterminate null state besides checked and unchecked. Every change, null included,
 * goes back through ValueChanged.
 */
using System.Linq.Expressions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

namespace PrintingService.Client.Pages;

public class PSInputNullableCheckbox : ComponentBase
{
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Label { get; set; }

    /// <summary>
    /// Starts as false rather than null, so an unbound instance shows unchecked, not indeterminate.
    /// </summary>
    [Parameter]
    public virtual bool? Value { get; set; } = false;

    [Parameter]
    public EventCallback<bool?> ValueChanged { get; set; }

    [Parameter]
    public Expression<Func<bool?>>? ValueExpression { get; set; }

    [Parameter]
    public Expression<Func<bool?>>? For { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCheckBox<bool?>>(0);
        builder.AddAttribute(1, "Value", Value);
        builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<bool?>(this, ValueChanged));
        builder.AddAttribute(3, "For", For);
        builder.AddAttribute(4, "Label", Label);
        builder.AddAttribute(5, "Size", Size.Medium);
        builder.AddAttribute(6, "Dense", true);
        // Without TriState, the checkbox would only toggle between true and false and could never
        // hand null back.
        builder.AddAttribute(7, "TriState", true);
        builder.CloseComponent();
    }
}
