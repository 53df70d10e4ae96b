/*
 * Base for editor components that report value changes to the cascading EditContext; ChangeAsync
 * and FieldCss need an expression naming the bound field.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace MyApp.BlazorComponents;

/// <summary>
/// Base dels editors Ads: avisen l'EditContext de cada canvi perquè es validi el camp.
/// </summary>
public abstract class AdsEditorBase : ComponentBase
{
    [CascadingParameter] public EditContext EditContext { get; set; }
    [Parameter] public string Id { get; set; }
    [Parameter] public string Name { get; set; }
    [Parameter] public bool ReadOnly { get; set; }

    protected async Task ChangeAsync<T>(T value, EventCallback<T> changed, Expression<Func<T>> expression)
    {
        // The parent's callback runs first, so the bound value is updated before the field is
        // marked changed and validated; with no EditContext or expression, only the callback runs.
        await changed.InvokeAsync(value);
        if (EditContext != null && expression != null) EditContext.NotifyFieldChanged(FieldIdentifier.Create(expression));
    }

    protected string FieldCss<T>(Expression<Func<T>> expression) =>
        EditContext != null && expression != null ? EditContext.FieldCssClass(expression) : string.Empty;
}
