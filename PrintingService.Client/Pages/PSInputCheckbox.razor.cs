/*
 * Wraps a dense, medium MudBlazor checkbox bound to a non-nullable bool. It passes the value,
 * label and validation target through and sends each toggle back to the parent through
 * ValueChanged.
 */
using System.Linq.Expressions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

namespace PrintingService.Client.Pages;

public class PSInputCheckbox : ComponentBase
{
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Label { get; set; }

    /// <summary>
    /// Starts as false, so an unbound instance shows unchecked.
    /// </summary>
    [Parameter]
    public virtual bool Value { get; set; } = false;

    [Parameter]
    public EventCallback<bool> ValueChanged { get; set; }

    [Parameter]
    public Expression<Func<bool>>? ValueExpression { get; set; }

    [Parameter]
    public Expression<Func<bool>>? For { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCheckBox<bool>>(0);
        builder.AddAttribute(1, "Value", Value);
        // The parent's callback is forwarded unchanged, so a toggle reaches the parent's handler
        // directly rather than stopping at this wrapper.
        builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<bool>(this, ValueChanged));
        builder.AddAttribute(3, "For", For);
        builder.AddAttribute(4, "Label", Label);
        builder.AddAttribute(5, "Size", Size.Medium);
        builder.AddAttribute(6, "Dense", true);
        builder.CloseComponent();
    }
}
