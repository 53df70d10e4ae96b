// Stand-in for DevExpress.Blazor (not served here): plain-HTML loading panel, written from the plug-ins' calls.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DevExpress.Blazor;

public class DxLoadingPanel : ComponentBase
{
    [Parameter] public bool Visible { get; set; }
    [Parameter] public string Text { get; set; }
    [Parameter] public string CssClass { get; set; }
    /// <summary>
    /// Ignored in this stub, where content always renders; DevExpress uses it to decide whether
    /// content shows while loading.
    /// </summary>
    [Parameter] public bool IsContentVisible { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddContent(2, ChildContent);
        if (Visible)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dx-loading");
            builder.AddContent(5, Text);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
