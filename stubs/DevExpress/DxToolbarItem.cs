// Stand-in for DevExpress.Blazor (not served here): plain-HTML toolbar button, written from the plug-ins' calls.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DevExpress.Blazor;

public class DxToolbarItem : ComponentBase
{
    [Parameter] public string Id { get; set; }
    [Parameter] public string Name { get; set; }
    [Parameter] public string Text { get; set; }
    [Parameter] public string IconCssClass { get; set; }
    [Parameter] public string Tooltip { get; set; }
    /// <summary>
    /// Ignored in this stub; DevExpress shows it as the item's text in adaptive mode.
    /// </summary>
    [Parameter] public string AdaptiveText { get; set; }
    [Parameter] public bool BeginGroup { get; set; }
    [Parameter] public ToolbarItemAlignment Alignment { get; set; }
    [Parameter] public ButtonRenderStyle RenderStyle { get; set; }
    [Parameter] public ToolbarItemRenderStyleMode RenderStyleMode { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public bool SubmitFormOnClick { get; set; }
    [Parameter] public EventCallback<ToolbarItemClickEventArgs> Click { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Visible)
            return;

        var css = $"dx-toolbar-item dx-{RenderStyle.ToString().ToLowerInvariant()} dx-{RenderStyleMode.ToString().ToLowerInvariant()}";
        if (BeginGroup)
            css += " dx-begin-group";
        if (Alignment != ToolbarItemAlignment.Default)
            css += $" dx-align-{Alignment.ToString().ToLowerInvariant()}";

        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "name", Name);
        builder.AddAttribute(3, "title", Tooltip);
        builder.AddAttribute(4, "class", css);
        builder.AddAttribute(5, "disabled", !Enabled);
        if (SubmitFormOnClick)
        {
            builder.AddAttribute(6, "type", "submit");
        }
        else
        {
            builder.AddAttribute(7, "type", "button");
            // The arguments are empty here, whereas DevExpress passes the item's name and mouse
            // data.
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Click.InvokeAsync(new ToolbarItemClickEventArgs())));
        }
        if (!string.IsNullOrEmpty(IconCssClass))
        {
            builder.OpenElement(9, "i");
            builder.AddAttribute(10, "class", IconCssClass);
            builder.CloseElement();
        }
        builder.AddContent(11, Text ?? Name);
        builder.CloseElement();
    }
}
