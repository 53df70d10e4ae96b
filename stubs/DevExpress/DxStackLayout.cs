// Stand-in for DevExpress.Blazor (not served here): plain-HTML stack layout, written from the plug-ins' calls.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DevExpress.Blazor;

public class DxStackLayout : ComponentBase
{
    [Parameter] public string CssClass { get; set; }
    [Parameter] public Orientation Orientation { get; set; }
    [Parameter] public RenderFragment Items { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"dx-stack-{Orientation.ToString().ToLowerInvariant()} {CssClass}".TrimEnd());
        builder.AddContent(2, Items);
        builder.CloseElement();
    }
}
