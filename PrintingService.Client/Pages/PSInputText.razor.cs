/*
 * Renders a MudBlazor text field with dense margins, bound to a string. It forwards Value, Label
 * and the For validation target and returns each edit through ValueChanged.
 */
using System.Linq.Expressions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

namespace PrintingService.Client.Pages;

public class PSInputText : ComponentBase
{
    [Parameter] public string? Label { get; set; }

    /// <summary>
    /// Holds null until the parent supplies Value, so the field starts with no text.
    /// </summary>
    [Parameter]
    public virtual string Value { get; set; } = null!;

    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public Expression<Func<string>>? ValueExpression { get; set; }

    [Parameter]
    public Expression<Func<string>>? For { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddAttribute(1, "Value", Value);
        builder.AddAttribute(2, "For", For);
        builder.AddAttribute(3, "Label", Label);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, ValueChanged));
        builder.AddAttribute(5, "Margin", Margin.Dense);
        builder.CloseComponent();
    }
}
